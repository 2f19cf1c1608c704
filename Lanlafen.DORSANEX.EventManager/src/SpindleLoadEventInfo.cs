/*
 * Typed event for the "Spindle load" state, built by EventConverterManager.ToSpindleLoad from two
 * raw fields: a nullable load reading and a nullable high-load flag. GetFields returns both names
 * in that order. GetFieldValue maps each name back to its property after the base error-state
 * check.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [EventName("Spindle load")]
  [Title("title_spindleLoadEvent")]
  public class SpindleLoadEventInfo : EventInfo
  {
    [EventField("Spindle load meter data")]
    [Title("title_load")]
    public double? Load { get; private set; }

    /// <summary>
    /// The converter reads this same field name for axis load too; each event type resolves it
    /// against its own properties.
    /// </summary>
    [EventField("High load?")]
    [Title("title_highLoad")]
    public bool? HighLoad { get; private set; }

    public override IEnumerable<string> GetFields()
    {
      return new[] {"Spindle load meter data", "High load?"};
    }

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);

      switch (fieldName) {
        case "Spindle load meter data":
          return Load;
        case "High load?":
          return HighLoad;
        default:
          throw new ArgumentOutOfRangeException("fieldName", fieldName, "Unknown field");
      }
    }

    public SpindleLoadEventInfo(Guid driverIdentifier, Guid driverStateIdentifier,
      DriverDeviceClass deviceClass, int number, DateTimeOffset fireTime, string error,
      double? load, bool? highLoad)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.SpindleLoad, "Spindle load", deviceClass, number, fireTime, error)
    {
      Load = load;
      HighLoad = highLoad;
    }
  }
}
