/*
 * Caches signal device info keyed by driver identifier and fills it from a work centre equipment.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ISignalDeviceInfoCache
	{
		void Add(Equipment workCenter);
		void Remove(Guid driverIdentifier);
		SignalDeviceInfoCollection GetValueOrDefault(Guid driverIdentifier);
	}
}
