namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads scripts from a commit of a local git repository.
/// </summary>
public interface ISignals2GitScriptProvider : ISignals2ScriptProvider
{
}
