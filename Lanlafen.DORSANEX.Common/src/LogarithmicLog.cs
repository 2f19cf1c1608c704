using Microsoft.Extensions.Logging;
using System;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Reference information of a repeatedly logged entry.
  /// </summary>
  public class LogarithmicLogReference
  {
    /// <summary>
    /// Postfix appended to the original template.
    /// </summary>
    public const string TemplatePostfix = " [ref {reference}, {firstAppearenceTime}, {currentCounter}]";

    /// <summary>
    /// Gets the number of appearances of the same entry.
    /// </summary>
    public ushort SameErrorCount { get; private set; } = 1;

    /// <summary>
    /// Initializes a new instance of the <see cref="LogarithmicLogReference" /> class.
    /// </summary>
    /// <param name="originalTemplate">The original template.</param>
    /// <param name="firstAppearenceTime">Time of the first appearance.</param>
    public LogarithmicLogReference(string originalTemplate, DateTimeOffset firstAppearenceTime)
    {
      ArgumentException.ThrowIfNullOrWhiteSpace(originalTemplate);
      Reference = Guid.NewGuid();
      FirstAppearenceTime = firstAppearenceTime;
      Template = originalTemplate + TemplatePostfix;
    }

    /// <summary>
    /// Gets the reference.
    /// </summary>
    public Guid Reference { get; }

    /// <summary>
    /// Gets the time of the first appearance.
    /// </summary>
    public DateTimeOffset FirstAppearenceTime { get; }

    /// <summary>
    /// Gets the template extended with reference information.
    /// </summary>
    public string Template { get; }

    /// <summary>
    /// Increments the counter and determines whether the entry should be logged again.
    /// </summary>
    /// <returns><c>true</c> if the counter reached a power of two; otherwise, <c>false</c>.</returns>
    public bool ShouldLog()
    {
      SameErrorCount++;

      // This computes the highest power of two not above the counter. For example, 6 gives 4, so
      // there is no log; 8 gives 8, so it logs.
      var testValue = SameErrorCount;
      int power = 1;

      while(testValue > 1) {
        power <<= 1;
        testValue >>= 1;
      }

      return power == SameErrorCount;
    }
  }

  /// <summary>
  /// A logging class that can log exceptions, messages with references and counters, with the option of resolving the log entries.
  /// </summary>
  public class LogarithmicLogWithReference : ILogStrategy<LogarithmicLogReference>
  {
    /// <summary>
    /// Builds log with reference information.
    /// </summary>
    /// <param name="exKey">Log entry information.</param>
    /// <param name="timeStamp">Log increment timestamp.</param>
    /// <returns>New instance of <see cref="LogarithmicLogReference"/> class.</returns>
    public virtual LogarithmicLogReference BuildInfo(LogEntryKey exKey, DateTimeOffset timeStamp)
    {
      ArgumentNullException.ThrowIfNull(exKey);

      return new LogarithmicLogReference(exKey.Template, timeStamp);
    }

    /// <inheritdoc />
    public virtual void Log(ILogger logger, LogEntryKey exKey, LogarithmicLogReference logInfo, bool alreadyExisted)
    {
      ArgumentNullException.ThrowIfNull(logger);
      ArgumentNullException.ThrowIfNull(exKey);
      ArgumentNullException.ThrowIfNull(logInfo);
      if(!alreadyExisted) {
        if(exKey is LogExceptionEntryKey exceptionKey) {
          // The reference arguments are appended after exKey.Args so they fill the placeholders
          // added by TemplatePostfix.
          logger.LogError(exceptionKey.Exception, logInfo.Template, [.. exKey.Args, logInfo.Reference, logInfo.FirstAppearenceTime, logInfo.SameErrorCount]);
          return;
        }

        logger.LogError(logInfo.Template, [.. exKey.Args, logInfo.Reference, logInfo.FirstAppearenceTime, logInfo.SameErrorCount]);
        return;
      }

      // Repeats are logged only at counts 2, 4, 8, 16 and so on, and without the exception object.
      if(logInfo.ShouldLog()) {
        logger.LogError(logInfo.Template, [.. exKey.Args, logInfo.Reference, logInfo.FirstAppearenceTime, logInfo.SameErrorCount]);
      }
    }

    /// <inheritdoc />
    public virtual void Resolve(ILogger logger, LogEntryKey exceptionKey, LogarithmicLogReference logInfo)
    {
      ArgumentNullException.ThrowIfNull(logger);
      ArgumentNullException.ThrowIfNull(exceptionKey);
      ArgumentNullException.ThrowIfNull(logInfo);
      // Only entries that repeated at least once get a resolved message.
      if(logInfo.SameErrorCount > 1) {
        logger.LogInformation("Log entry RESOLVED [ref {reference}, {firstAppearenceTime}, {currentCounter}]", logInfo.Reference, logInfo.FirstAppearenceTime, logInfo.SameErrorCount);
      }
    }
  }
}
