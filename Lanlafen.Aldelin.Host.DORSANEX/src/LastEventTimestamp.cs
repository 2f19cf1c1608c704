/*
 * Persists one timestamp per driver identifier, state name, device class and device number. The
 * primary-constructor arguments seed every field except the key Id.
 */
using System;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The unique index allows at most one row per full combination. The second index omits DeviceClass
/// from its key to serve lookups by driver, state and device number. Both indexes include
/// Timestamp.
/// </summary>
[HierarchyRoot]
[Index("DriverIdentifier", nameof(StateName), nameof(DeviceClass), nameof(DeviceNumber), Unique = true,
  IncludedFields = [nameof(Timestamp)])]
[Index("DriverIdentifier", nameof(StateName), nameof(DeviceNumber), 
  IncludedFields = [nameof(DeviceClass), nameof(Timestamp)])]
public class LastEventTimestamp(Session session, Guid driverIdentifier, string stateName,
                                Lanlafen.DORSANEX.Contracts.DriverDeviceClass deviceClass,
                                int deviceNumber, DateTimeOffset timestamp) : Entity(session)
{
  [Field, Key]
  public long Id { get; private set; }

  [Field] 
  public Guid DriverIdentifier { get; set; } = driverIdentifier;
  
  [Field(Nullable = false, Length = 100)]
  public string StateName { get; set; } = stateName;

  [Field]
  public Lanlafen.DORSANEX.Contracts.DriverDeviceClass DeviceClass { get; set; } = deviceClass;

  [Field]
  public int DeviceNumber { get; set; } = deviceNumber;
  
  [Field]
  public DateTimeOffset Timestamp { get; set; } = timestamp;
}
