namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads scripts from files in a local folder.
/// </summary>
public interface ISignals2FileScriptProvider : ISignals2ScriptProvider
{
}
