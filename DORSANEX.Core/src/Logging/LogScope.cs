/*
 * Abstract source of key-value pairs that BeginScopeWith hands to ILogger.BeginScope.
 */
namespace DORSANEX.Core.Logging;

public abstract class LogScope
{
    public abstract Dictionary<string, object> GetScope();
}
