/*
 * Contract for reading and updating last event timestamps, looked up from an event, from a driver,
 * state, device class and device number, from a driver, state and device number, or from a work
 * center id. When the Try method returns true, its out value is not null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;

namespace DORSANEX.Adapter.Contracts
{
    public interface ILastEventTimestampService
    {
        bool TryGetLastEventTimestamp(EventInfo newEvent, [NotNullWhen(true)] out DateTimeOffset? lastEventTimestamp);
        DateTimeOffset? GetLastEventTimestampOrDefault(Guid driverIdentifier, string stateName, DriverDeviceClass deviceClass, int deviceNumber);
        
        /// <summary>Returns last event timestamp for driver devince or null.</summary>
        Task<DateTimeOffset?> GetLastEventTimestampOrDefaultAsync(Guid driverIdentifier, string stateName, int deviceNumber, CancellationToken cancellationToken);
        Task<DateTimeOffset?> GetLastEventTimestampOrDefaultAsync(long workCenterId, CancellationToken cancellationToken);
        void Update(EventInfo eInfo);
    }
}
