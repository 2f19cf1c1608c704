/*
 * Keeps one strategy-built info object per distinct ExceptionKey and passes every logging call to
 * the strategy, telling it whether the key was already seen. Log looks up or creates the entry,
 * while Reset removes entries and lets the strategy report each removed one as resolved. The
 * dictionary is the only shared state, and all access to it goes through its concurrent methods.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Class for managing exception logging
/// </summary>
public class ExceptionLogger<TLogInfo>
{
    /// <summary>
    /// Keyed by ExceptionKey equality, so calls with the same template, arguments, exception
    /// message and stack trace share one info object.
    /// </summary>
    private readonly ConcurrentDictionary<ExceptionKey, TLogInfo> ExceptionReference = new();
    private readonly ILogger                  logger;
    private readonly IExceptionLogStrategy<TLogInfo> strategy;

    /// <summary>
    /// Constructs ExceptionLogger
    /// </summary>
    /// <param name="logger">The logging service</param>
    /// <param name="strategy">Logging strategy</param>
    public ExceptionLogger(ILogger logger, IExceptionLogStrategy<TLogInfo> strategy)
    {
        ArgumentNullException.ThrowIfNull(logger, nameof(logger));
        ArgumentNullException.ThrowIfNull(strategy, nameof(strategy));
        this.logger = logger;
        this.strategy = strategy;
    }

    /// <summary>
    /// Logs the exception using set strategy
    /// </summary>
    /// <param name="key">Key to log</param>
    public void Log(ExceptionKey key)
    {
        ArgumentNullException.ThrowIfNull(key, nameof(key));
        var exists = ExceptionReference.TryGetValue(key, out var info);
        if (!exists)
        {
            var newInfo = strategy.BuildInfo(key);
            // If another thread added the key between the lookup and this call, GetOrAdd returns
            // that thread's info and newInfo is discarded, so this call is reported as a repeat.
            info = ExceptionReference.GetOrAdd(key, newInfo);
            if(!ReferenceEquals(info, newInfo))
                exists = true;
        }
        strategy.Log(logger, key, info, exists);
    }
    
    /// <summary>
    /// Logs the exception using set strategy
    /// </summary>
    /// <param name="ex">The exception</param>
    /// <param name="msgTemplate">The message template</param>
    /// <param name="msgArgs">The message args</param>
    /// <exception cref="ArgumentNullException"></exception>
    public void Log(Exception ex, string msgTemplate, params object[] msgArgs)
    {
        ArgumentNullException.ThrowIfNull(ex, nameof(ex));
        ArgumentException.ThrowIfNullOrWhiteSpace(msgTemplate);
        // A null msgArgs becomes empty to satisfy the key's non-null check.
        Log(new ExceptionKey(ex, msgTemplate, msgArgs ?? Array.Empty<object>()));
    }

    /// <summary>
    /// Resets all exception references
    /// </summary>
    public void Reset()
    {
        ExceptionReference.Clear();
    }

    /// <summary>
    /// Resets the exceptions matching the specified template and arguments
    /// </summary>
    /// <param name="template">Template</param>
    /// <param name="args">Template arguments</param>
    public void Reset(string template, params object[] args)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(template);
        if (!HasCachedExceptions)
            return;
        // This key carries no exception, so it equals any stored key with the same template and
        // arguments, whatever that key's exception.
        var key = new ExceptionKey(template, args ?? Array.Empty<object>());
        // Removal repeats until nothing matches, and Resolve runs once for every entry actually
        // removed.
        for (var exists = ExceptionReference.TryRemove(key, out var info); exists; exists = ExceptionReference.TryRemove(key, out info))
            strategy.Resolve(logger, key, info!);
    }

    /// <summary>
    /// Gets if there are exception references
    /// </summary>
    public bool HasCachedExceptions => !ExceptionReference.IsEmpty;
}
