/*
 * Base for events tied to pieces of equipment: it adds an optional array of equipment ids that
 * callers may set after construction, and passes everything else straight to EventInfo.
 */
using System;

namespace Lanlafen.DORSANEX.EventManager
{
  public abstract class EquipmentsEventInfo : EventInfo
  {
    public long[]? EquipmentIds { get; set; }

    public EquipmentsEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, EventInfoType eventInfoType,
      string stateName, Contracts.DriverDeviceClass deviceClass, int number, DateTimeOffset fireTime, string? error)
      : base(driverIdentifier, driverStateIdentifier, eventInfoType, stateName, deviceClass, number, fireTime, error)
    {
    }
  }
}
