namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reads scripts stored in the database (Signals2Script).
/// </summary>
public interface ISignals2DbScriptProvider : ISignals2ScriptProvider
{
}
