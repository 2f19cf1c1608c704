using System;
using System.Collections;
using System.Linq;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// A key used to uniquely identify a log entry. 
  /// </summary>
  public class LogEntryKey
  {
    /// <summary>
    /// The hash is computed once in the constructor, so changing the Args array contents later
    /// leaves the key in the wrong dictionary bucket.
    /// </summary>
    private readonly int hash;

    /// <summary>
    /// Gets the template.
    /// </summary>
    public string Template { get; }

    /// <summary>
    /// Gets the arguments.
    /// </summary>
    public object[] Args { get; }


    /// <summary>
    /// Initializes a new instance of the <see cref="LogEntryKey" /> class.
    /// </summary>
    /// <param name="template">The template.</param>
    /// <param name="args">The arguments.</param>
    public LogEntryKey(string template, params object[] args)
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(template);
      ArgumentNullException.ThrowIfNull(args);
      Args = args;
      Template = template;
      hash = BuildHashCode();
    }

    private int BuildHashCode()
    {
      var hash = new HashCode();
      hash.Add(Template);
      foreach(var arg in Args) {
        if(arg is IEnumerable) {
          // Collection arguments are hashed by content so that keys built with equal arrays match.
          hash.Add(CollectionEqualityComparer.Instance.GetHashCode(arg));
        }
        else {
          hash.Add(arg);
        }
      }

      return hash.ToHashCode();
    }

    /// <inheritdoc /> 
    public override int GetHashCode()
    {
      return hash;
    }

    /// <inheritdoc /> 
    public override bool Equals(object? obj)
    {
      if(obj is not LogEntryKey key) {
        return false;
      }

      // Template comparison is ordinal and case-sensitive.
      if(!key.Template.Equals(Template)) {
        return false;
      }

      if(!key.Args.SequenceEqual(Args, CollectionEqualityComparer.Instance)) {
        return false;
      }

      return true;
    }

    /// <inheritdoc />
    public static bool operator ==(LogEntryKey v1, LogEntryKey v2)
    {
      // A null left side is equal only when the right side is also null.
      if(v1 is null) {
        return v2 is null;
      }

      return v1.Equals(v2);
    }

    /// <inheritdoc />
    public static bool operator !=(LogEntryKey v1, LogEntryKey v2)
    {
      return !(v1 == v2);
    }
  }

  /// <summary>
  /// A exception key composed of the exception type and its data.
  /// </summary>
  public class LogExceptionEntryKey : LogEntryKey
  {
    /// <summary>
    /// Gets the exception.
    /// </summary>
    /// <value>The exception.</value>
    public Exception Exception { get; }

    private readonly string exceptionStack = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="LogExceptionEntryKey" /> class.
    /// </summary>
    /// <param name="ex">The exception.</param>
    /// <param name="template">The template.</param>
    /// <param name="args">The arguments.</param>
    public LogExceptionEntryKey(Exception ex, string template, params object[] args)
      : base(template, args)
    {
      ArgumentNullException.ThrowIfNull(ex);
      Exception = ex;
      // A thrown exception that was never caught has no stack trace, so those keys differ only by
      // message.
      exceptionStack = ex.StackTrace ?? string.Empty;
    }

    /// <inheritdoc /> 
    public override int GetHashCode()
    {
      // The exception's message and stack are not hashed, so keys with the same template and args
      // share a bucket and are told apart by Equals.
      return base.GetHashCode();
    }

    /// <inheritdoc /> 
    public override bool Equals(object? obj)
    {
      if(!base.Equals(obj)) {
        return false;
      }

      // Compared with a plain LogEntryKey, only the template and args are checked, so that Equals
      // is not symmetric.
      if(obj is not LogExceptionEntryKey key) {
        return true;
      }

      if(!Exception.Message.Equals(key.Exception.Message, StringComparison.Ordinal)) {
        return false;
      }

      if(!string.Equals(exceptionStack, key.exceptionStack, StringComparison.Ordinal)) {
        return false;
      }

      return true;
    }
  }
}
