/*
 * Declares creation of a driver signal from a driver Guid and a signal entity.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDriverSignalFactory
    {
        DriverSignal Create(Guid driverIdentifier, SignalEntity signalEntity);
    }
}
