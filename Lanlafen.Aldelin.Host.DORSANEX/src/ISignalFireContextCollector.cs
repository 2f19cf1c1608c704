/*
 * Collects signal fire events through Add, offers Notify and a SignalFire event for listeners, and
 * serves the fire history of a signal and a single fire context by fire id.
 */
using System.Collections.Generic;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalFireContextCollector
    {
        IEnumerable<SignalFireModel> GetSignalFired(long signalId);
        SignalFireContextModel GetSignalFireContext(long fireId);

        void Add(Signal signal, FireEventInfo fireInfo);
        void Notify();
        event System.Action<SignalFireContext> SignalFire;
    }
}
