/*
 * Throttles repeated error logging. Each Log call bumps the entry's counter, then writes a full
 * error with the exception for a new entry or on every fullLogThreshold-th count, and otherwise a
 * short error without the exception on every shortLogThreshold-th count. BuildInfo creates the
 * per-entry reference from the key's template, and the counter lives on that object.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common;

public class PeriodicalShortLogWithReference : ILogStrategy<ExceptionLogReference>
{
    private readonly ushort shortLogThreshold;
    private readonly ushort fullLogThreshold;

    public ExceptionLogReference BuildInfo(LogEntryKey exKey, DateTimeOffset timeStamp)
    {
        ArgumentNullException.ThrowIfNull(exKey);

        return new ExceptionLogReference(exKey.Template);
    }

    public void Log(ILogger logger, LogEntryKey exKey, ExceptionLogReference logInfo, bool alreadyExisted)
    {
        ArgumentNullException.ThrowIfNull(logger);
        ArgumentNullException.ThrowIfNull(exKey);
        ArgumentNullException.ThrowIfNull(logInfo);

        // Counting before the checks means the modulo tests include this occurrence.
        logInfo.Increment();

        // Both thresholds must be non-zero. Once an entry already exists, a zero threshold throws
        // DivideByZeroException here.
        if (!alreadyExisted || logInfo.CurrentCounter % fullLogThreshold == 0)
        {
            // The running count goes after the caller's arguments to match the order of the
            // template's placeholders.
            logger.LogError((exKey as LogExceptionEntryKey)?.Exception, logInfo.Template, [.. exKey.Args, logInfo.Reference, logInfo.FirstAppearenceTime, logInfo.CurrentCounter]);
            return;
        }
        // With short 10 and full 100, counts 10 through 90 in steps of 10 get the short form,
        // while 100 took the full branch above.
        if (alreadyExisted && logInfo.CurrentCounter % shortLogThreshold == 0)
            logger.LogError(logInfo.Template, [.. exKey.Args, logInfo.Reference, logInfo.FirstAppearenceTime, logInfo.CurrentCounter]);
    }

    public void Resolve(ILogger logger, LogEntryKey exceptionKey, ExceptionLogReference logInfo)
    {
    }

    /// <summary>
    /// Thresholds are stored as given, unchecked.
    /// </summary>
    public PeriodicalShortLogWithReference(ushort shortLogThreshold, ushort fullLogThreshold)
    {
        this.shortLogThreshold = shortLogThreshold;
        this.fullLogThreshold = fullLogThreshold;
    }
}
