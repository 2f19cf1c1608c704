using System;
using System.Collections.Concurrent;
using System.Linq;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// A logger class that can log exceptions, messages, with the option of resolving the log entries.
  /// </summary>
  /// <typeparam name="TLogInfo">The type of log information.</typeparam>
  public class ComplexLogger<TLogInfo>
    where TLogInfo : notnull
  {
    private readonly ILogger logger;
    private readonly ILogStrategy<TLogInfo> strategy;
    private readonly IDateTimeOffsetProvider timeProvider;

    /// <summary>
    /// Holds one info object per distinct key while that entry is unresolved. Reset removes the
    /// key, so the next Log starts a fresh entry.
    /// </summary>
    private readonly ConcurrentDictionary<LogEntryKey, TLogInfo> LogEntriesReferences = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="ComplexLogger{TLogInfo}" /> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    /// <param name="strategy">The strategy.</param>
    /// <param name="timeProvider">Time provider.</param>
    public ComplexLogger(ILogger logger, ILogStrategy<TLogInfo> strategy, IDateTimeOffsetProvider timeProvider)
    {
      ArgumentNullException.ThrowIfNull(logger);
      ArgumentNullException.ThrowIfNull(strategy);
      ArgumentNullException.ThrowIfNull(timeProvider);
      this.logger = logger;
      this.strategy = strategy;
      this.timeProvider = timeProvider;
    }

    /// <summary>
    /// Logs a message with the specified exception key.
    /// </summary>
    /// <param name="key">The exception key.</param>
    public void Log(LogEntryKey key)
    {
      ArgumentNullException.ThrowIfNull(key);

      // When two threads race on a new key, only the info that GetOrAdd stores counts as new. The
      // losing thread logs it as a repeat.
      var alreadyExisted = LogEntriesReferences.TryGetValue(key, out var logInfo);
      if(!alreadyExisted) {
        var newInfo = strategy.BuildInfo(key, timeProvider.UtcNow);
        logInfo = LogEntriesReferences.GetOrAdd(key, newInfo);
        if(!ReferenceEquals(logInfo, newInfo)) {
          alreadyExisted = true;
        }
      }

      // The strategy gets the shared info object and decides from alreadyExisted whether to write
      // a full entry or a throttled repeat.
      strategy.Log(logger, key, logInfo, alreadyExisted);
    }

    /// <summary>
    /// Logs an exception with a custom message, with support for args.
    /// </summary>
    /// <param name="ex">The caught exception.</param>
    /// <param name="msgTemplate">The custom message.</param>
    /// <param name="msgArgs">Message args, that will change message character.</param>
    public void Log(Exception ex, string msgTemplate, params object[] msgArgs)
    {
      ArgumentNullException.ThrowIfNull(ex);
      ArgumentNullException.ThrowIfNull(msgArgs);
      ArgumentException.ThrowIfNullOrWhiteSpace(msgTemplate);
      Log(new LogExceptionEntryKey(ex, msgTemplate, msgArgs));
    }

    /// <summary>
    /// Resolves all log entries.
    /// </summary>
    public void Reset()
    {
      // The keys are copied first so that entries can be removed while looping.
      foreach(var key in LogEntriesReferences.Keys.ToArray()) {
        Reset(key);
      }
    }

    /// <summary>
    /// Resolves all log entries with the specified template.
    /// </summary>
    /// <param name="template">The exception template.</param>
    /// <param name="args">Exception message args, that will change message character.</param>
    public void Reset(string template, params object[] args)
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(template);
      ArgumentNullException.ThrowIfNull(args);
      // This builds a plain LogEntryKey, so it resolves a matching template-only entry. Exception
      // keys match it only when the exception key is the argument to Equals, not the stored key.
      Reset(new LogEntryKey(template, args));
    }

    /// <summary>
    /// Resolves all log entries with the specified exception key.
    /// </summary>
    /// <param name="key">The exception key.</param>
    public void Reset(LogEntryKey key)
    {
      ArgumentNullException.ThrowIfNull(key);
      // A loop is used in case another thread re-adds the key between removals. Each removed info
      // gets its own resolve.
      while(LogEntriesReferences.TryRemove(key, out var logInfo)) {
        strategy.Resolve(logger, key, logInfo);
      }
    }
  }
}
