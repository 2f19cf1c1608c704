namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads scripts from a URL.
/// </summary>
public interface ISignals2UrlScriptProvider : ISignals2ScriptProvider
{
}
