/*
 * Typed event for the "Spindle override" state, built by EventConverterManager.ToSpindleOverride
 * and holding one nullable percentage. GetFieldValue returns it under "Spindle speed override, %";
 * this differs from the state name, so lookups must use the field name.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [EventName("Spindle override")]
  [Title("title_spindleOverrideEvent")]
  public class SpindleOverrideEventInfo : EventInfo
  {
    [EventField("Spindle speed override, %")]
    [Title("title_override")]
    public double? Override { get; private set; }

    public override IEnumerable<string> GetFields()
    {
      return new[] {"Spindle speed override, %"};
    }

    public override object GetFieldValue(string fieldName)
    {
      // The base error-state check runs before the name is matched, so it applies even to an
      // unknown name.
      ThrowIfInErrorState(fieldName);

      switch (fieldName) {
        case "Spindle speed override, %":
          return Override;
        default:
          throw new ArgumentOutOfRangeException("fieldName", fieldName, "Unknown field");
      }
    }

    public SpindleOverrideEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string error, double? overrideValue)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.SpindleOverride, "Spindle override", deviceClass,
        number, fireTime, error)
    {
      Override = overrideValue;
    }
  }
}
