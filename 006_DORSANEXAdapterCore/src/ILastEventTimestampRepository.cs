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
	}
}
