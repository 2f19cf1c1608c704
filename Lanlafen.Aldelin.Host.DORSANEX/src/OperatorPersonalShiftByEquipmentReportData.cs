/*
 * Holds one operator's personal shift on one piece of equipment, with time spent in each machine
 * state. Callers set the durations; Duration and TotalDowntimeDuration are recomputed on each
 * read. The copy constructor lets a derived flat row start from a by-equipment row.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OperatorPersonalShiftByEquipmentReportData
  {
    public long EquipmentId { get; set; }
    public string EquipmentName { get; set; }
    public DateTimeOffset PersonalShiftStart { get; set; }
    public DateTimeOffset? PersonalShiftEnd { get; set; }
    /// <summary>
    /// Kept apart from PersonalShiftEnd so an open shift still has an end; with start 08:00 and
    /// this 11:30, Duration is 3:30.
    /// </summary>
    public DateTimeOffset PersonalShiftEndOrNow { get; set; }
    public TimeSpan Duration => PersonalShiftEndOrNow - PersonalShiftStart;
    public TimeSpan UndefinedDuration { get; set; }
    public TimeSpan ProductionDuration { get; set; }
    public TimeSpan EmergencyStopDuration { get; set; }
    public TimeSpan AdjustmentDuration { get; set; }
    public TimeSpan SwitchedOnDuration { get; set; }
    public TimeSpan SwitchedOffDuration { get; set; }
    public TimeSpan IgnoredDowntimeDuration { get; set; }
    public TimeSpan ProcessedDowntimeDuration { get; set; }
    /// <summary>
    /// Sum of the two downtime kinds only, e.g. 0:10 + 0:25 = 0:35.
    /// </summary>
    public TimeSpan TotalDowntimeDuration => IgnoredDowntimeDuration + ProcessedDowntimeDuration;

    public OperatorPersonalShiftByEquipmentReportData()
    {
    }

    /// <summary>
    /// Copies every settable property; a new settable property must be added here or the flat copy
    /// drops it.
    /// </summary>
    public OperatorPersonalShiftByEquipmentReportData(OperatorPersonalShiftByEquipmentReportData other)
    {
      EquipmentId = other.EquipmentId;
      EquipmentName = other.EquipmentName;
      PersonalShiftStart = other.PersonalShiftStart;
      PersonalShiftEnd = other.PersonalShiftEnd;
      PersonalShiftEndOrNow = other.PersonalShiftEndOrNow;
      UndefinedDuration = other.UndefinedDuration;
      ProductionDuration = other.ProductionDuration;
      EmergencyStopDuration = other.EmergencyStopDuration;
      AdjustmentDuration = other.AdjustmentDuration;
      SwitchedOnDuration = other.SwitchedOnDuration;
      SwitchedOffDuration = other.SwitchedOffDuration;
      IgnoredDowntimeDuration = other.IgnoredDowntimeDuration;
      ProcessedDowntimeDuration = other.ProcessedDowntimeDuration;
    }
  }
}
