using Lanlafen.DORSANEX.Contracts;

namespace DORSANEX.Adapter.Core;

/// <summary>
/// The last event time known for one driver, state name, device class and device number; a null
/// time means none is known yet.
/// </summary>
public record LastEventInfo(Guid DriverIdentifier, string StateName, DriverDeviceClass DeviceClass, int DeviceNumber, DateTimeOffset? Timestamp);
