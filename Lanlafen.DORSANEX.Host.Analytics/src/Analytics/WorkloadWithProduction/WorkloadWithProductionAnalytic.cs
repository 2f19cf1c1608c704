/*
 * Builds a per-subperiod report of how many seconds the selected work centers spent in each
 * extended machine state, optionally with accepted, unknown and rejected quantities. GetDataAsync
 * resolves the work center ids and picks one of two builders. If shifts are given and both period
 * types are whole days, schedules are fetched per subperiod; otherwise they are fetched once per
 * analytic period. Both builders stream state segments and, when ShowOutput is set, production
 * confirm records, then fold them through the Aggregate overloads into one dictionary keyed by
 * subperiod. Items are created lazily, and all work centers add into the same item for a
 * subperiod.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Analytics.Providers.ProductionConfirm;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using ProductionConfirmRecordModel = Lanlafen.DORSANEX.Host.Analytics.Providers.ProductionConfirm.ProductionConfirmRecordModel;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkloadWithProduction
{
  public class WorkloadWithProductionAnalytic : IWorkloadWithProductionAnalytic
  {
    private readonly IEquipmentDataService workCenterService;
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly WorkCenterExtendedStateSegmentProvider workCenterExtendedStateSegmentProvider;
    private readonly ProductionConfirmRecordProvider productionConfirmRecordProvider;

    /// <summary>
    /// Builds the GroupPeriod label from the subperiod start in local time, with a format chosen by
    /// the subperiod type. Default is labelled like Month, as "MM.yyyy". Any other type falls back
    /// to Start.ToString() with no local conversion.
    /// </summary>
    private static string PeriodAsString(AnalyticSubperiod subperiod)
    {
      switch (subperiod.SubperiodType) {
        case AnalyticSubperiodType.Default:
        case AnalyticSubperiodType.Month:
          return subperiod.Start.ToLocalTime().StartOfMonth().ToString("MM.yyyy");
        case AnalyticSubperiodType.Week:
          return subperiod.Start.ToLocalTime().StartOfWeek().ToString("dd.MM");
        case AnalyticSubperiodType.Day:
          return subperiod.Start.ToLocalTime().StartOfDay().ToString("dd.MM");
        case AnalyticSubperiodType.Hour:
          return subperiod.Start.ToLocalTime().StartOfHour().ToString("dd HH:mm");
        case AnalyticSubperiodType.Minute:
          return subperiod.Start.ToLocalTime().StartOfMinute().ToString("HH:mm");
        default:
          return subperiod.Start.ToString();
      }
    }

    /// <summary>
    /// Creates the item for a subperiod the first time it is met and stores it, so every later
    /// record for an equal subperiod key adds into that same item. The label is computed only once,
    /// at creation.
    /// </summary>
    private static WorkloadWithProductionAnalyticItem GetOrCreateResultBySubperiod(
      Dictionary<AnalyticSubperiod, WorkloadWithProductionAnalyticItem> resultBySubperiods,
      AnalyticSubperiod subperiod)
    {
      if (!resultBySubperiods.TryGetValue(subperiod, out var result)) {
        result = new WorkloadWithProductionAnalyticItem {
          StartPeriodDate = subperiod.Start,
          EndPeriodDate = subperiod.End,
          PeriodNumber = subperiod.PeriodNumber,
          IsPreviousPeriod = subperiod.IsPreviousPeriod,
          GroupPeriod = PeriodAsString(subperiod),
        };
        resultBySubperiods[subperiod] = result;
      }

      return result;
    }

    /// <summary>
    /// Adds the record's length in seconds to the single field that matches its state. A
    /// 08:00–08:30 Production record adds 1800 to Production. A null state, or a type not listed
    /// here, adds nothing, but the subperiod's item is still created.
    /// </summary>
    private static void Aggregate(
      Dictionary<AnalyticSubperiod, WorkloadWithProductionAnalyticItem> resultBySubperiods,
      (AnalyticSubperiod Subperiod, DateTimeOffset Start, DateTimeOffset End, ExtendedMachineStateType? State) record)
    {
      var resultBySubperiod = GetOrCreateResultBySubperiod(resultBySubperiods, record.Subperiod);
      var duration = (record.End - record.Start).TotalSeconds;

      resultBySubperiod.Production += record.State == ExtendedMachineStateType.Production ? duration : 0;
      resultBySubperiod.Adjustment += record.State == ExtendedMachineStateType.Adjustment ? duration : 0;
      resultBySubperiod.EmergencyStop += record.State == ExtendedMachineStateType.EmergencyStop ? duration : 0;
      resultBySubperiod.SwitchedOn += record.State == ExtendedMachineStateType.SwitchedOn ? duration : 0;
      resultBySubperiod.SwitchedOff += record.State == ExtendedMachineStateType.SwitchedOff ? duration : 0;
      resultBySubperiod.Undefined += record.State == ExtendedMachineStateType.Undefined ? duration : 0;
      resultBySubperiod.Maintenance += record.State == ExtendedMachineStateType.Maintenance ? duration : 0;
      resultBySubperiod.Innovation = resultBySubperiod.Innovation + (record.State == ExtendedMachineStateType.Innovation ? duration : 0);
    }

    /// <summary>
    /// Sums the quantities of every point in the segment. A segment with no points still creates
    /// the subperiod's item, with zero quantities.
    /// </summary>
    private static void Aggregate(
      Dictionary<AnalyticSubperiod, WorkloadWithProductionAnalyticItem> resultBySubperiods,
      (AnalyticSubperiod Subperiod, IEnumerable<ProductionConfirmRecordModel> Points) segment)
    {
      var resultBySubperiod = GetOrCreateResultBySubperiod(resultBySubperiods, segment.Subperiod);
      foreach (var item in segment.Points) {
        resultBySubperiod.AcceptedQuantity += item.AcceptedQuantity;
        resultBySubperiod.UnknownQuantity += item.UnknownQuantity;
        resultBySubperiod.RejectedQuantity += item.RejectedQuantity;
      }
    }

    /// <summary>
    /// Loops over the analytic periods, which include a previous period when BuildPreviousPeriod is
    /// set. Schedules are fetched once per whole period, and only when shifts are given. Without
    /// shifts, no schedule is passed and each work center is read over the plain period bounds.
    /// </summary>
    private async Task<IReadOnlyCollection<WorkloadWithProductionAnalyticItem>> BuildResultByScheduleOnWholePeriodAsync(
      IReadOnlyCollection<long> workCenterIds,
      WorkloadWithProductionAnalyticFilter filter,
      CancellationToken cancellationToken)
    {
      var resultBySubperiods = new Dictionary<AnalyticSubperiod, WorkloadWithProductionAnalyticItem>();
      var analyticPeriods = AnalyticPeriodHelper.GetAnalyticPeriods(
        filter.From, filter.To, filter.DetailPeriodType, filter.BuildPreviousPeriod, filter.FilterPeriodType);
      foreach (var period in analyticPeriods) {
        IReadOnlyList<WorkCenterScheduleSegments> schedules = Array.Empty<WorkCenterScheduleSegments>();
        if (!filter.Shifts.IsEmpty()) {
          var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(period.Start, period.End, filter.Shifts, filter.FilterPeriodType);
          schedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterIds, scheduleFilter, cancellationToken);
        }
        // ToDictionary throws if the schedule service returns two entries with the same
        // WorkCenterId.
        var schedulesDictionary = schedules.ToDictionary(x => x.WorkCenterId, x => x);
        foreach (var workCenterId in workCenterIds) {
          cancellationToken.ThrowIfCancellationRequested();

          var schedule = schedulesDictionary.GetValueOrDefault(workCenterId);

          // When a schedule period exists, subperiods are rebuilt over the union of it and the
          // analytic period. For example, a schedule running 22:00 on the 31st to 06:00 on the
          // 1st, inside a period starting on the 1st, yields subperiods from the 31st. This gives
          // segments that begin before the period a subperiod to fall into.
          var timeSubperiods = schedule?.Period != null
            ? AnalyticPeriodHelper.GetAnalyticSubperiods(
                schedule.Period.Start.Min(period.Start),
                schedule.Period.End.Max(period.End),
                filter.DetailPeriodType,
                period.IsPreviousPeriod).ToArray()
            : period.Subperiods;

          // The provider query range follows the schedule period when there is one, not the
          // analytic period.
          var from = schedule?.Period == null ? period.Start : schedule.Period.Start;
          var to = schedule?.Period == null ? period.End : schedule.Period.End;
          // The lambda receives the subperiod and its own start and end alongside the state. Those
          // values, not the segment's bounds, become the duration that Aggregate adds.
          var states = workCenterExtendedStateSegmentProvider
            .GetExtendedStateSegmentsAsync(workCenterId, from, to, filter.ShowJobTypes, schedule, cancellationToken)
            .IntersectAsync(
              timeSubperiods,
              (state, subperiod, start, end) => (subperiod, start, end, state.Type),
              cancellationToken);

          await foreach (var record in states) {
            Aggregate(resultBySubperiods, record);
          }

          // Production records are overlaid onto the same subperiods, giving each subperiod with
          // its group of points to aggregate.
          if (filter.ShowOutput) {
            var production = timeSubperiods
              .OverlayByAsync(productionConfirmRecordProvider.GetRecordsAsync(workCenterId, from, to, schedule, filter.ProductIds, cancellationToken),
                (a, points) => (a, points),
                cancellationToken);
            await foreach (var item in production) {
              Aggregate(resultBySubperiods, item);
            }
          }
        }
      }

      return resultBySubperiods.Values;
    }

    /// <summary>
    /// Used only when shifts are given and both period types are whole days. The schedule is
    /// fetched separately for every subperiod of every analytic period, so each subperiod gets its
    /// own shift window.
    /// </summary>
    private async Task<IReadOnlyCollection<WorkloadWithProductionAnalyticItem>> BuildResultByScheduleOnSubperiodAsync(
      IReadOnlyCollection<long> workCenterIds,
      WorkloadWithProductionAnalyticFilter filter,
      CancellationToken cancellationToken)
    {
      var resultBySubperiods = new Dictionary<AnalyticSubperiod, WorkloadWithProductionAnalyticItem>();

      var timeSubperiods = AnalyticPeriodHelper.GetAnalyticPeriods(
        filter.From, filter.To, filter.DetailPeriodType, filter.BuildPreviousPeriod, filter.FilterPeriodType)
        .SelectMany(x => x.Subperiods)
        .ToArray();

      foreach (var subperiod in timeSubperiods) {
        cancellationToken.ThrowIfCancellationRequested();

        var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(subperiod.Start, subperiod.End, filter.Shifts, filter.FilterPeriodType);
        var schedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterIds, scheduleFilter, cancellationToken);
        var schedulesDictionary = schedules.ToDictionary(x => x.WorkCenterId, x => x);

        foreach (var workCenterId in workCenterIds) {
          cancellationToken.ThrowIfCancellationRequested();
          var schedule = schedulesDictionary.GetValueOrDefault(workCenterId);

          // No subperiod intersection is done here: each segment is credited whole to the current
          // subperiod, using the segment's own Start and End.
          var states = workCenterExtendedStateSegmentProvider
            .GetExtendedStateSegmentsAsync(workCenterId, subperiod.Start, subperiod.End, filter.ShowJobTypes, schedule, cancellationToken)
            .Select(x => (Subperiod: subperiod, x.Start, x.End, x.Type));

          await foreach (var record in states) {
            Aggregate(resultBySubperiods, record);
          }

          if (filter.ShowOutput) {
            // Records are requested only for the current subperiod, but they are overlaid against
            // the full subperiod list.
            var production = timeSubperiods
              .OverlayByAsync(productionConfirmRecordProvider.GetRecordsAsync(workCenterId, subperiod.Start, subperiod.End, schedule, filter.ProductIds, cancellationToken),
                (a, points) => (a, points),
                cancellationToken);
            await foreach (var item in production) {
              Aggregate(resultBySubperiods, item);
            }
          }
        }
      }

      return resultBySubperiods.Values;
    }

    /// <summary>
    /// True only when both the filter period type and the detail period type are whole numbers of
    /// days.
    /// </summary>
    private static bool IsWholeNumberOfDays(WorkloadWithProductionAnalyticFilter filter) {
      return filter.FilterPeriodType.IsWholeNumberOfDays() && filter.DetailPeriodType.IsWholeNumberOfDays();
    }

    public async Task<IReadOnlyCollection<WorkloadWithProductionAnalyticItem>> GetDataAsync(
      WorkloadWithProductionAnalyticFilter filter,
      CancellationToken cancellationToken)
    {
      // Ids come from the equipments available for the requested work centers and departments,
      // ordered by name. This order is the order in which work centers are processed.
      var workCenterIds = workCenterService
        .GetAvailableEquipments<EquipmentThinModel>(filter.WorkCenterIds, filter.DepartmentIds)
        .OrderBy(x => x.Name)
        .Select(x => x.Id)
        .ToArray();

      // Per-subperiod scheduling needs both a non-empty shift list and whole-day periods. All
      // other cases, including no shifts at all, take the whole-period path.
      if (!filter.Shifts.IsEmpty() && IsWholeNumberOfDays(filter)) {
        return await BuildResultByScheduleOnSubperiodAsync(workCenterIds, filter, cancellationToken);
      }

      return await BuildResultByScheduleOnWholePeriodAsync(workCenterIds, filter, cancellationToken);
    }

    public WorkloadWithProductionAnalytic(
      IEquipmentDataService workCenterService,
      IScheduleAnalyticService scheduleAnalyticService,
      WorkCenterExtendedStateSegmentProvider workCenterExtendedStateSegmentProvider,
      ProductionConfirmRecordProvider productionConfirmRecordProvider)
    {
      this.workCenterService = workCenterService;
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.workCenterExtendedStateSegmentProvider = workCenterExtendedStateSegmentProvider;
      this.productionConfirmRecordProvider = productionConfirmRecordProvider;
    }
  }
}
