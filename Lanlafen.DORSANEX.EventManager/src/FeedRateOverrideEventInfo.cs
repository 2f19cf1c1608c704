/*
 * Holds the feed rate override percentage for the "Feedrate override" state, which is null when no
 * value was reported. The single field name carries a ", %" suffix that the state name lacks.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_feedRateOverrideEvent")]
  [EventName("Feedrate override")]
  public class FeedRateOverrideEventInfo : EventInfo
  {
    [Title("title_override")]
    [EventField("Feedrate override, %")]
    public double? Override { get; private set; }

    /// <summary>
    /// Must match the case label in GetFieldValue exactly; the helper maps it to "Override".
    /// </summary>
    public override IEnumerable<string> GetFields()
      => new []
      {
        "Feedrate override, %"
      };

    public override object? GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Feedrate override, %":
          return Override;

        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public FeedRateOverrideEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, double? overrideValue)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.FeedRateOverride, "Feedrate override",
        deviceClass, number, fireTime, error)
    {
      // The constructor parameter is named overrideValue because override is a C# keyword.
      Override = overrideValue;
    }
  }
}
