/*
 * Holds the actual feed rate reported for the "Actual feed rate(F)" state, which may be null. The
 * one readable field shares its name with the state itself.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_feedRateEvent")]
  [EventName("Actual feed rate(F)")]
  public class FeedRateEventInfo : EventInfo
  {
    [Title("title_feedRate")]
    [EventField("Actual feed rate(F)")]
    public double? FeedRate { get; private set; }

    public override IEnumerable<string> GetFields()
      => new []
      {
        "Actual feed rate(F)"
      };

    public override object? GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        // The field name is identical to the state name; GetEventInfoTypePropertyName maps it to
        // "FeedRate".
        case "Actual feed rate(F)":
          return FeedRate;

        // Asking for the property name "FeedRate" instead of the display name throws here.
        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public FeedRateEventInfo(Guid driverIdentifier, Guid driverStateIdentifier, DriverDeviceClass deviceClass,
      int number, DateTimeOffset fireTime, string? error, double? feedRate)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.FeedRate, "Actual feed rate(F)", deviceClass, number,
        fireTime, error)
    {
      FeedRate = feedRate;
    }
  }
}
