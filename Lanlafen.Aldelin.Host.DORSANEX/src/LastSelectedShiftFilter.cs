/*
 * Filter for the latest period of a named shift in a schedule. The constructor fixes its period
 * type to LastSelectedShift.
 */
using System;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Serializable]
  public class LastSelectedShiftFilter : BasePeriodFilter
  {
    public LastSelectedShiftFilter()
      => PeriodType = FilterPeriodType.LastSelectedShift;

    public long ScheduleId { get; set; }

    public long ShiftNameId { get; set; }
  }
}
