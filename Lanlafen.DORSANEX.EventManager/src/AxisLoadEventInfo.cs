/*
 * Holds an axis load reading and a high-load flag, either of which may be null when no value was
 * reported. Field names are the display strings also used by EventInfoTypeHelper, not the property
 * names.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_axisLoadEvent")]
  [EventName("Axis load")]
  public class AxisLoadEventInfo : EventInfo
  {
    [Title("title_load")]
    [EventField("Axis load, %")]
    public double? Load { get; private set; }

    [Title("title_highLoad")]
    [EventField("High load?")]
    public bool? HighLoad { get; private set; }

    /// <summary>
    /// These strings must match the case labels in GetFieldValue and the EventField attributes;
    /// GetEventInfoTypePropertyName turns "Axis load, %" into "Load".
    /// </summary>
    public override IEnumerable<string> GetFields()
      => new []
      {
        "Axis load, %",
        "High load?"
      };

    public override object? GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Axis load, %":
          return Load;

        case "High load?":
          return HighLoad;

        // Any other name lands here, including a property name such as "Load".
        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public AxisLoadEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, double? load, bool? highLoad)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.AxisLoad, "Axis load", deviceClass, number,
        fireTime, error)
    {
      Load = load;
      HighLoad = highLoad;
    }
  }
}
