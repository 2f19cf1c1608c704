/*
 * Logging strategy that writes the first occurrence of an error with its exception, then only the
 * occurrences whose count is a power of two, all tagged with the same reference id. It reports
 * resolution only for errors that repeated.
 */
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common;

public class ExponentialLogWithReference: IExceptionLogStrategy<ExponentialLogReference>
{
    public ExponentialLogReference BuildInfo(ExceptionKey exKey)
    {
        return new(exKey.template);
    }

    public void Log(ILogger logger, ExceptionKey exKey, ExponentialLogReference logInfo, bool alreadyExisted)
    {
        if (!alreadyExisted)
        {
            // The original arguments are copied first, then reference, first-seen time and count
            // are appended in that order to fill the three placeholders that Template adds.
            var newArgs = new object[3 + exKey.args.Length];
            ReadOnlySpan<object> refRearg = exKey.args;
            refRearg.CopyTo(newArgs.AsSpan().Slice(0, refRearg.Length));
            var iterator = refRearg.Length;
            newArgs[iterator++] = logInfo.Reference;
            newArgs[iterator++] = logInfo.FirstAppearenceTime;
            newArgs[iterator++] = logInfo.SameErrorCount;
            logger.LogError(exKey.Exception, logInfo.Template, newArgs);

            return;
        }
        if (!logInfo.ShouldLog())
            return;
        var newArgs2 = new object[3 + exKey.args.Length];
        ReadOnlySpan<object> refArg = exKey.args;
        refArg.CopyTo(newArgs2.AsSpan().Slice(0, refArg.Length));
        var iterator2 = refArg.Length;
        newArgs2[iterator2++] = logInfo.Reference;
        newArgs2[iterator2++] = logInfo.FirstAppearenceTime;
        newArgs2[iterator2++] = logInfo.SameErrorCount;
        // Repeats are logged without the exception object, so only the first entry carries the
        // stack trace.
        logger.LogError(logInfo.Template, newArgs2);
    }

    public void Resolve(ILogger logger, ExceptionKey exceptionKey, ExponentialLogReference logInfo)
    {
        // The count stays at 1 until a second occurrence reaches ShouldLog, so errors seen only
        // once are removed without a message.
        if(logInfo.SameErrorCount > 1)
            logger.LogInformation("Exception with reference {referenceId} was RESOLVED", logInfo.Reference);
    }
}
