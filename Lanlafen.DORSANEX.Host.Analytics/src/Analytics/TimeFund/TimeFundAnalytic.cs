/*
 * Measures how the schedule time of the selected work centers splits among breaks, shifts and the
 * gaps between shifts, and gives a summary of the total and working time. Both public methods
 * follow the same steps. They resolve equipment ids from the filter, build a schedule filter with
 * shift breaks switched on, and fetch schedule segments for every work center. GetTimeFundAsync
 * groups segment durations into one entry per break or shift name id. GetSummaryTimeFundAsync adds
 * the same segments into two totals.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.TimeFund
{
  public class TimeFundAnalytic: ITimeFundAnalytic
  {
    private readonly IScheduleAnalyticService           scheduleAnalyticService;
    private readonly IEquipmentDataService              workCenterService;

    /// <summary>
    /// Reduces the filter's work center and department ids to the equipments the service returns
    /// and keeps only their ids.
    /// </summary>
    private long[] GetAvailableWorkCenters(TimeFundAnalyticFilter filter)
    {
      var result = this.workCenterService
        .GetAvailableEquipments<EquipmentThinModel>(filter.WorkCenterIds, filter.DepartmentIds)
        .Select(x=>x.Id)
        .ToArray();
      return result;
    }

    public async Task<IReadOnlyList<TimeFundInfo>> GetTimeFundAsync(TimeFundAnalyticFilter filter, CancellationToken cancellationToken)
    {
      var workCenterIds = this.GetAvailableWorkCenters(filter);
      var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.From, filter.To, filter.Shifts, filter.PeriodType);
      // Asks for shift breaks in the schedule so that break segments reach the grouping loop and
      // get their own entries.
      scheduleFilter.IncludeShiftBreaks = true;
      var workCenterSchedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterIds, scheduleFilter, cancellationToken);

      var scheduleSegments = workCenterSchedules.SelectMany(x => x.ScheduleSegments);

      var breakColor = "#808080";
      var breakDefaultName = scheduleAnalyticService.BreakBetweenShiftsName;
      var workingPeriodAccumulator = new Dictionary<long, TimeFundInfo>();

      foreach (var scheduleSegment in scheduleSegments)
      {
        // A break name id wins over a shift name id, so a segment that has both is counted under
        // its break. A segment with neither, which is time between shifts, falls under the key -1.
        var key = scheduleSegment.Break == null && scheduleSegment.Shift == null
          ? -1
          : scheduleSegment.Break?.BreakNameId ?? scheduleSegment.Shift!.ShiftNameId;
        if (!workingPeriodAccumulator.TryGetValue(key, out var data))
        {
          // The first segment seen for a key fixes the entry's color, name and id. The -1 entry
          // falls back to the fixed color and BreakBetweenShiftsName, and its IsCurrentFilter
          // follows IncludeBreaksBetweenShifts.
          data = new TimeFundInfo
          {
            IsCurrentFilter = key != -1 ? filter.Shifts.ShiftNameIds.Contains(key) : filter.Shifts.IncludeBreaksBetweenShifts,
            ShiftColor = scheduleSegment.Break?.BreakColor ?? scheduleSegment.Shift?.ShiftColor ?? breakColor,
            ShiftName = scheduleSegment.Break?.BreakName ?? scheduleSegment.Shift?.ShiftName ?? breakDefaultName,
            ShiftId = scheduleSegment.Break?.BreakNameId ?? scheduleSegment.Shift?.ShiftNameId
          };
          workingPeriodAccumulator[key] = data;
        }
        // Durations for a key add up across all work centers. For example, two 8-hour segments of
        // one shift on two machines give 57600 seconds.
        data.Seconds += (scheduleSegment.End - scheduleSegment.Start).TotalSeconds;
      }

      // The -1 entry has a null ShiftId, so OrderBy places it ahead of every entry that has an id.
      var result = workingPeriodAccumulator.Values
        .OrderBy(x => x.ShiftId)
        .ToArray();
      return result;
    }

    public async Task<DepartmentComplexDashboardSummaryModel> GetSummaryTimeFundAsync(TimeFundAnalyticFilter filter, CancellationToken cancellationToken)
    {
      var workCenterIds = this.GetAvailableWorkCenters(filter);
      var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.From, filter.To, filter.Shifts, filter.PeriodType);
      scheduleFilter.IncludeShiftBreaks = true;
      var workCenterSchedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterIds, scheduleFilter, cancellationToken);

      // EquipmentCount counts every resolved id, including work centers without segments.
      // TotalSeconds includes breaks, while WorkingTimeSeconds keeps only segments flagged
      // IsWorkingTime.
      return new DepartmentComplexDashboardSummaryModel()
      {
        EquipmentCount = workCenterIds.Length,
        TotalSeconds = workCenterSchedules.SelectMany(x => x.ScheduleSegments).Sum(x => x.End - x.Start).TotalSeconds,
        WorkingTimeSeconds = workCenterSchedules.SelectMany(x => x.ScheduleSegments).Where(x => x.IsWorkingTime).Sum(c => c.End - c.Start).TotalSeconds
      };
    }

    public TimeFundAnalytic(
      IScheduleAnalyticService scheduleAnalyticService, 
      IEquipmentDataService workCenterService)
    {
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.workCenterService = workCenterService;
    }
  }
}
