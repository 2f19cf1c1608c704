/*
 * Strategy that builds log info from an entry key and timestamp, then logs or resolves it through
 * an ILogger.
 */
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common;

public interface ILogStrategy<TLogInfo>
{
    TLogInfo BuildInfo(LogEntryKey exKey, System.DateTimeOffset timeStamp);
    void Log(ILogger logger, LogEntryKey exKey, TLogInfo logInfo, bool alreadyExisted);
    void Resolve(ILogger logger, LogEntryKey exceptionKey, TLogInfo logInfo);
}
