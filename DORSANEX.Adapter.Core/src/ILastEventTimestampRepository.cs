using System.Collections.Concurrent;

using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Adapter.Core
{
	public interface ILastEventTimestampRepository
	{
		Task<LastEventInfo> GetByDriverAndEventTypeAsync(Guid driverIdentifier, string stateName, int deviceNumber, CancellationToken cancellationToken);
		/// <summary>
		/// Unlike the async lookup, this one also takes a device class.
		/// </summary>
		LastEventInfo GetByDriverAndStateName(Guid driverIdentifier, string stateName, DriverDeviceClass deviceClass, int deviceNumber);
		Task WriteAsync(ICollection<LastEventInfo> data, CancellationToken token = default);
		/// <summary>
		/// The driver of the work center (equipment) with this id, or null when there is none.
		/// </summary>
		Task<Guid?> GetDriverIdentifierAsync(long workCenterId, CancellationToken cancellationToken);
		/// <summary>
		/// The latest stored event time of the driver over all its states and devices, or null.
		/// </summary>
		Task<DateTimeOffset?> GetLatestByDriverAsync(Guid driverIdentifier, CancellationToken cancellationToken);
	}
}
