/*
 * Typed event for the "Rapid traverse override" state, built by
 * EventConverterManager.ToRapidTraverseOverride and holding one nullable percentage. GetFields
 * lists the only name GetFieldValue accepts. The value stays null when the converter's helper
 * produced none.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [EventName("Rapid traverse override")]
  [Title("title_rapidTraverseOverrideEvent")]
  public class RapidTraverseOverrideEventInfo : EventInfo
  {
    [EventField("Rapid traverse override, %")]
    [Title("title_override")]
    public double? Override { get; private set; }

    public override IEnumerable<string> GetFields()
    {
      return new[] {"Rapid traverse override, %"};
    }

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);

      switch (fieldName) {
        case "Rapid traverse override, %":
          return Override;
        default:
          throw new ArgumentOutOfRangeException("fieldName", fieldName, "Unknown field");
      }
    }

    /// <summary>
    /// The constructor fixes the event type and state name, so only the device class, number, time,
    /// error and value vary between instances.
    /// </summary>
    public RapidTraverseOverrideEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass, 
      int number, DateTimeOffset fireTime, string error, double? overrideValue)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.RapidTraverseOverride, "Rapid traverse override", 
        deviceClass, number, fireTime, error)
    {
      Override = overrideValue;
    }
  }
}
