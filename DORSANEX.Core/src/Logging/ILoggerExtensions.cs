/*
 * Extends ILogger so callers can open a logging scope from a LogScope's dictionary or from
 * key-value tuples.
 */
using DORSANEX.Core.Exceptions;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Core.Logging;

public static class ILoggerExtensions
{
    /// <summary>
    /// A null LogScope returns null instead of opening an empty scope.
    /// </summary>
    public static IDisposable? BeginScopeWith(this ILogger logger, LogScope? logScope)
        => logScope == null ? null : logger.BeginScope(logScope.GetScope());

    /// <summary>
    /// The tuples become a dictionary, so a repeated key makes ToDictionary throw
    /// ArgumentException.
    /// </summary>
    public static IDisposable BeginScopeWith(this ILogger logger, params (string key, object value)[] scope)
        => logger.BeginScope(
            scope.ToDictionary(
                x => x.key,
                x => x.value));
}
