/*
 * Holds a snapshot of machine counters: the machined part count and three durations. The
 * constructor also fixes whether the event is to be ignored, overriding the base default of false.
 * Fields are read by their display names, which GetEventInfoTypePropertyName maps to property
 * names, for example "Power-on period" to "PowerOnPeriod".
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_machineStatisticsEvent")]
  [EventName("Machine statistics")]
  public class MachineStatisticsEventInfo : EventInfo
  {
      /// <summary>
      /// A get-only auto-property overriding the virtual base member. It can be assigned only in
      /// this constructor, so the flag cannot change once the event exists.
      /// </summary>
      public override bool Ignore { get; }

    [Title("title_totalNumberOfMachinedParts")]
    [EventField("Total number of machined parts")]
    public int TotalNumberOfMachinedParts { get; private set; }

    [Title("title_powerOnPeriod")]
    [EventField("Power-on period")]
    public TimeSpan PowerOnPeriod { get; private set; }

    [Title("title_automaticOperationTime")]
    [EventField("Automatic operation time")]
    public TimeSpan AutomaticOperationTime { get; private set; }

    [Title("title_cuttingTime")]
    [EventField("Cutting time")]
    public TimeSpan CuttingTime { get; private set; }

    /// <summary>
    /// Each entry must have a matching case in GetFieldValue, and callers enumerate the fields in
    /// this order.
    /// </summary>
    public override IEnumerable<string> GetFields()
      => new []
      {
        "Total number of machined parts",
        "Power-on period",
        "Automatic operation time",
        "Cutting time"
      };

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      switch (fieldName)
      {
        case "Total number of machined parts":
          return TotalNumberOfMachinedParts;

        // TimeSpan values are returned boxed as TimeSpan, not converted to seconds or any other
        // unit.
        case "Power-on period":
          return PowerOnPeriod;

        case "Automatic operation time":
          return AutomaticOperationTime;

        case "Cutting time":
          return CuttingTime;

        default:
          throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
      }
    }

    public MachineStatisticsEventInfo(Guid driverIdentifier, Guid driverStateIdentifier,
      DriverDeviceClass deviceClass, int number, DateTimeOffset fireTime, string? error, int totalNumberOfMachinedParts,
      TimeSpan powerOnPeriod, TimeSpan automaticOperationTime, TimeSpan cuttingTime, bool ignore)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.MachineStatistics, "Machine statistics",
        deviceClass, number, fireTime, error)
    {
      TotalNumberOfMachinedParts = totalNumberOfMachinedParts;
      PowerOnPeriod = powerOnPeriod;
      AutomaticOperationTime = automaticOperationTime;
      CuttingTime = cuttingTime;
        Ignore = ignore;
    }
  }
}
