/*
 * Serves as a dictionary key that identifies a logged error by its message template and arguments,
 * optionally along with the exception that produced it. The hash is computed once at construction
 * from the template and arguments only, so keys built with and without an exception land in the
 * same bucket. Equality compares template and arguments, and it compares message and stack trace
 * only when both sides hold an exception, which lets an exception-less key find a stored one.
 */
using System.Collections;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Class used for identyfing exception messages
/// </summary>
public class ExceptionKey
{
    private readonly Exception       exception;

    /// <summary>
    /// Message template
    /// </summary>
    public readonly string template;

    /// <summary>
    /// Message arguments
    /// </summary>
    public readonly object[] args;

    private readonly int hash;

    /// <summary>
    /// Gets the exception
    /// </summary>
    public Exception Exception { get {
            // Keys built by the template-only constructor hold no exception, so reading this
            // property on them throws.
            return exception ?? throw new InvalidOperationException("No exception");
    } }


    /// <summary>
    /// Constructs ExceptionKey
    /// </summary>
    /// <param name="ex">The exception</param>
    /// <param name="template">Original template</param>
    /// <param name="args">Original arguments</param>
    public ExceptionKey(Exception ex, string template, object[] args)
    {
        ArgumentNullException.ThrowIfNull(ex, nameof(ex));
        ArgumentException.ThrowIfNullOrWhiteSpace(template, nameof(template));
        ArgumentNullException.ThrowIfNull(args, nameof(args));

        this.args = args;
        this.exception = ex;
        this.template = template;
        this.hash = BuildHashCode();
    }

    /// <summary>
    /// Constructs ExceptionKey
    /// </summary>
    /// <param name="template">Original template</param>
    /// <param name="args">Original arguments</param>
    public ExceptionKey(string template, params object[] args)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(template, nameof(template));
        // A null params array becomes empty so that hashing and SequenceEqual can enumerate it.
        this.args = args is null ? Array.Empty<object>() : args;
        this.template = template;
        this.hash = BuildHashCode();
    }

    private int BuildHashCode()
    {
        HashCode hashCode = default;
        hashCode.Add(template);
        foreach (var arg in args)
        {
            // Collections go through the same comparer that Equals uses, so two keys whose
            // collection arguments compare equal also get the same hash.
            if(arg is ICollection collection)
                hashCode.Add(CollectionEqualityComparer.Instance.GetHashCode(collection));
            else
                hashCode.Add(arg);
        }

        return hashCode.ToHashCode();
    }

    public override int GetHashCode()
    {
        return hash;
    }

    public override bool Equals(object? obj)
    {
        if (obj is not ExceptionKey other)
            return false;
        if (!other.template.Equals(template))
            return false;
        if (!other.args.SequenceEqual(args, CollectionEqualityComparer.Instance))
            return false;
        // A missing exception on either side acts as a wildcard, which is how a template-only key
        // matches stored keys.
        if (exception is null || other.exception is null)
            return true;
        if (!exception.Message.Equals(other.exception.Message))
            return false;
        return (exception.StackTrace ?? string.Empty).Equals(other.exception.StackTrace ?? string.Empty);
    }
}
