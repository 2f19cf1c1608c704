using System;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// A helper class that is used to prevent repeated exception logging.
  /// </summary>
  public class RepeatableLog
  {
    private readonly ILogger logger;
    private readonly string objectName;

    private int sameErrorCount;

    /// <summary>
    /// Last logged exception.
    /// </summary>
    public Exception? Exception { get; private set; }

    /// <summary>
    /// Logs passed exception.
    /// </summary>
    /// <param name="exception">Exception to log.</param>
    public void Log(Exception exception, bool noStack = false)
    {
      // A repeat means the same exception type and the same message. The stack trace is not
      // compared.
      if(
        Exception == null
          || Exception.GetType() != exception.GetType()
          || Exception.Message != exception.Message) {
        Exception = exception;
        sameErrorCount = 1;

        if(noStack) {
          logger.LogError("{object} - {message}", objectName, exception.Message);
        }
        else {
          logger.LogError(exception, objectName);
        }
      }
      else {
        sameErrorCount++;

        // This is the same power-of-two test as LogarithmicLogReference. Counts 2, 4, 8 and so on
        // produce a warning, and all others are logged only at debug level.
        var testValue = sameErrorCount;
        int remainder = 1;

        while(testValue > 1) {
          remainder <<= 1;
          testValue >>= 1;
        }

        if(remainder == sameErrorCount) {
          logger.LogWarning("{object} - Same exception x{errorCount}", objectName, sameErrorCount);
        }
        else {
          logger.LogDebug(exception, objectName);
        }
      }
    }

    /// <summary>
    /// Resets <see cref="Exception" /> to null.
    /// </summary>
    public void Reset()
    {
      // The value -1 marks a new instance, so the first Reset always logs SUCCESS, even if no
      // error was seen.
      if(sameErrorCount == -1 || Exception != null) {
        logger.LogInformation("{object} SUCCESS", objectName);
      }

      sameErrorCount = 0;
      Exception = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RepeatableLog" /> class.
    /// </summary>
    /// <param name="logger">Logger.</param>
    /// <param name="objectName">Name of object.</param>
    public RepeatableLog(ILogger logger, string objectName)
    {
      this.logger = logger;
      this.objectName = objectName;
      Exception = null;
      // Setting -1 makes the first Reset log SUCCESS, which announces the initial success.
      sameErrorCount = -1;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="RepeatableLog" /> class.
    /// </summary>
    /// <param name="logger">Logger.</param>
    /// <param name="objectName">Name of object.</param>
    public RepeatableLog(ILogger logger, string objectName, Exception exception)
    {
      this.logger = logger;
      this.objectName = objectName;
      Exception = exception;
      sameErrorCount = -1;
    }
  }
}
