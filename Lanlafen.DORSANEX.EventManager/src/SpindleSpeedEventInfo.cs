/*
 * Typed event for the "Spindle speed" state, built by EventConverterManager.ToSpindleSpeed and
 * holding one nullable speed under "Actual spindle speed", which is also the raw field the
 * converter reads. AttributeHelper resolves the class to the state name through EventName and the
 * property to the field name through EventField.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [EventName("Spindle speed")]
  [Title("title_spindleSpeedEvent")]
  public class SpindleSpeedEventInfo : EventInfo
  {
    [EventField("Actual spindle speed")]
    [Title("title_spindleSpeed")]
    public double? SpindleSpeed { get; private set; }

    public override IEnumerable<string> GetFields()
    {
      return new[] {"Actual spindle speed"};
    }

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);

      switch (fieldName) {
        case "Actual spindle speed":
          return SpindleSpeed;
        default:
          // Any other name throws ArgumentOutOfRangeException carrying the parameter name and the
          // rejected value.
          throw new ArgumentOutOfRangeException("fieldName", fieldName, "Unknown field");
      }
    }

    public SpindleSpeedEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string error, double? spindleSpeed)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.SpindleSpeed, "Spindle speed", deviceClass, 
        number, fireTime, error)
    {
      SpindleSpeed = spindleSpeed;
    }
  }
}
