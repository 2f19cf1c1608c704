/*
 * Adds up, for each work center, how many seconds fall into each extended machine state, either
 * over a whole period or day by day. Work center ids and names are first resolved into a
 * dictionary. GetDataForPeriodAsync fetches schedule segments only when the shift filter is not
 * empty. It then streams state segments for each work center, passing along that work center's
 * schedule, and sums their durations by state type. GetDataPerDayAsync calls it again for every
 * calendar day in the range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.DORSANEX.Contracts;

using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState;

using LanlafenDateTimeOffsetExtension = Lanlafen.Aldelin.Host.DORSANEX.DateTimeOffsetExtensions;


namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.Workload
{
  public class WorkloadAnalytic: IWorkloadAnalytic
  {
    private readonly IEquipmentDataService              workCenterService;
    private readonly IScheduleAnalyticService           scheduleAnalyticService;
    private readonly WorkCenterExtendedStateSegmentProvider             stateProvider;
    

    /// <summary>
    /// ToDictionary throws if the service returns the same id twice.
    /// </summary>
    private Dictionary<long, string> GetAvailableWorkCenters(WorkloadAnalyticsFilter filter)
    {
      var result = this.workCenterService
        .GetAvailableEquipments<EquipmentThinModel>(filter.WorkCenterIds, filter.DepartmentIds)
        .ToDictionary(x => x.Id, x => x.Name);
      return result;
    }

    private async Task<IReadOnlyList<WorkloadAnalyticsResult>> GetDataForPeriodAsync(
      Dictionary<long, string> workCenters,
      DateTimeOffset from,
      DateTimeOffset to,
      ShiftsFilter shiftsFilter,
      FilterPeriodType? filterPeriodType,
      IReadOnlyCollection<StateCoverType> showJobTypes,
      CancellationToken cancellationToken)
    {
      // With an empty shift filter no schedule is fetched, and every work center's schedule lookup
      // below yields null.
      IReadOnlyList<WorkCenterScheduleSegments> scheduleSegments = Array.Empty<WorkCenterScheduleSegments>();
      if (!shiftsFilter.IsEmpty())
      {
        var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(from, to, shiftsFilter, filterPeriodType);
        scheduleSegments = await this.scheduleAnalyticService.GetScheduleSegmentsAsync(workCenters.Keys, scheduleFilter, cancellationToken);
      }
      // ToDictionary throws if two schedule entries share a WorkCenterId.
      var scheduleByWorkCenter = scheduleSegments.ToDictionary(x => x.WorkCenterId);

      var result = new List<WorkloadAnalyticsResult>(workCenters.Count);
      // Results come out sorted by work center name. Cancellation is checked before each work
      // center.
      foreach (var workCenter in workCenters.OrderBy(x => x.Value))
      {
        cancellationToken.ThrowIfCancellationRequested();

        // Seeding every enum value with zero gives each result a key for every state, even when no
        // segment of that type occurs.
        var workCenterStatesDuration = Enum
          .GetValues<ExtendedMachineStateType>()
          .ToDictionary(x => x, x => 0d);

        var schedule = scheduleByWorkCenter.GetValueOrDefault(workCenter.Key);

        await foreach (var state in this.stateProvider.GetExtendedStateSegmentsAsync(workCenter.Key, from, to, showJobTypes, schedule, cancellationToken))
        {
          // The += on the indexer relies on the seeding above, because every state type already
          // has a key.
          workCenterStatesDuration[state.Type] += (state.End - state.Start).TotalSeconds;
        }

        result.Add(new WorkloadAnalyticsResult
        {
          WorkCenterName = workCenter.Value,
          WorkCenterId = workCenter.Key,
          StateDurations = workCenterStatesDuration
        });
      }
      return result;
    }

    public async Task<IReadOnlyList<WorkloadAnalyticsResult>> GetDataAsync(WorkloadAnalyticsFilter filter, CancellationToken cancellationToken)
    {
      var workCenters = GetAvailableWorkCenters(filter);
      var result = await this.GetDataForPeriodAsync(
        workCenters,
        filter.From,
        filter.To,
        filter.Shifts,
        filter.PeriodType,
        filter.ShowJobTypes,
        cancellationToken
      );
      return result;
    }

    public async Task<IReadOnlyList<WorkloadAnalyticsResultByDay>> GetDataPerDayAsync(WorkloadAnalyticsFilter filter, CancellationToken cancellationToken)
    {
      var workCenters = GetAvailableWorkCenters(filter);

      // Both bounds are cut to the start of their day, and the loop includes dayTo. For example,
      // From on the 3rd at 10:00 and To on the 5th at 08:00 yield three full days (3rd, 4th and
      // 5th), each running from midnight to the next midnight.
      var dayFrom = LanlafenDateTimeOffsetExtension.StartOfDay(filter.From);

      var dayTo = LanlafenDateTimeOffsetExtension.StartOfDay(filter.To);

      var current = dayFrom;

      var result = new List<WorkloadAnalyticsResultByDay>();
      while (current <= dayTo)
      {
        var from = current;
        var to = current.AddDays(1);

        // Each day triggers its own schedule fetch and its own state stream for every work center.
        var dayResult = await this.GetDataForPeriodAsync(
          workCenters,
          from,
          to,
          filter.Shifts,
          filter.PeriodType,
          filter.ShowJobTypes,
          cancellationToken
        );

        foreach (var item in dayResult)
        {
          // Date holds the start of the day, and StateDurations reuses that day's dictionary.
          result.Add(new WorkloadAnalyticsResultByDay
          {
            Date = from,
            WorkCenterId = item.WorkCenterId,
            WorkCenterName = item.WorkCenterName,
            StateDurations = item.StateDurations
          });
        }
        // Moving to the next midnight ends the loop once current passes dayTo.
        current = to;
      }

      return result;
    }

    public WorkloadAnalytic(
      IEquipmentDataService workCenterService, 
      IScheduleAnalyticService scheduleAnalyticService,
      WorkCenterExtendedStateSegmentProvider               stateProvider)
    {
      this.workCenterService = workCenterService;
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.stateProvider = stateProvider;
    }
  }
}
