using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Represents logging strategy for exceptions
/// </summary>
public interface IExceptionLogStrategy<TLogInfo>
{
    /// <summary>
    /// Constructs exception log information structure
    /// </summary>
    /// <param name="exKey">The exception key</param>
    TLogInfo BuildInfo(ExceptionKey exKey);
    /// <summary>
    /// Log exception using defined strategy
    /// </summary>
    /// <param name="logger">Logger</param>
    /// <param name="exKey">Exception key</param>
    /// <param name="logInfo">Exception log info</param>
    /// <param name="alreadyExisted">Is exception information was already exist</param>
    void Log(ILogger logger, ExceptionKey exKey, TLogInfo logInfo, bool alreadyExisted);

    /// <summary>
    /// The resolving strategy
    /// </summary>
    /// <param name="logger">The logger</param>
    /// <param name="exceptionKey">The exception key</param>
    /// <param name="logInfo">Exception log info</param>
    void Resolve(ILogger logger, ExceptionKey exceptionKey, TLogInfo logInfo);
}
