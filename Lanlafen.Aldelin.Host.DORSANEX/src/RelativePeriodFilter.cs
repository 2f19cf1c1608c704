/*
 * Filter whose start and end each combine a day boundary with a millisecond offset from that day's
 * midnight. The constructor fixes its period type to RelativePeriod.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [Serializable]
  public class RelativePeriodFilter : BasePeriodFilter
  {
    public RelativePeriodFilter() : base()
    {
      PeriodType = FilterPeriodType.RelativePeriod;
    }

    public FilterPeriodBoundaryType LeftBoundary { get; set; }
    public long LeftMillisecondsFromDayStart { get; set; }
    public FilterPeriodBoundaryType RightBoundary { get; set; }
    public long RightMillisecondsFromDayStart { get; set; }
  }
}
