/*
 * Adds a signal from its entity or removes a signal by its id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalUpdateService
    {
        void InitializeSignal(SignalEntity signal);

        void RemoveSignal(long signalId);
    }
}
