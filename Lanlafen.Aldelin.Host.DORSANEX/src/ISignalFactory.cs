/*
 * Builds a runtime Signal from its stored SignalEntity.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalFactory
    {
        Signal Create(SignalEntity signalEntity);
    }
}
