/*
 * Builds a runtime SignalTrigger for one driver from its stored entity.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ISignalTriggerFactory
    {
        SignalTrigger Create(Guid driverIdentifier, SignalTriggerEntity signalTriggerEntity);
    }
}
