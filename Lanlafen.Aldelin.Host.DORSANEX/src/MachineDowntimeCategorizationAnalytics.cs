/*
 * Computes downtime totals for a set of equipment, broken down either by individual downtime
 * reason or by reason category. GetData finds the equipment the filter allows and asks the
 * schedule service for each work center's scheduled time segments. It then passes them to
 * GetDataBySegments along with the downtime states to count. Before ordinary downtime is grouped,
 * GetReasonsData cuts maintenance, innovation and adjustment time out of the shared segment
 * dictionary and reports it under system-defined reasons, so the later grouping only sees the
 * remaining time. Both result sets are merged, numbered and returned longest first, with durations
 * in seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX {

  public partial class MachineDowntimeCategorizationAnalytics {

    /// <summary>
    /// Turns the requested period, shift filter and period type into per-work-center schedule
    /// segments.
    /// </summary>
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly IEquipmentDataService workCenterService;
    /// <summary>
    /// Finds maintenance and production (innovation, adjustment) intervals inside given segments.
    /// </summary>
    private readonly MaintenanceHelper maintenanceHelper;
    /// <summary>
    /// Read once per GetData call, so every later step works against the same instant.
    /// </summary>
    private readonly global::DORSANEX.Core.Services.IDateTimeOffsetProvider timeProvider;

    public IEnumerable<MachineDowntimeCategorizationInfo> GetData(StateTypeEventFilter filter, CancellationToken cancellationToken = default) {
      cancellationToken.ThrowIfCancellationRequested();
      // Captured before any query, so all downstream calculations share one reference time.
      var now = timeProvider.Now;
      // Item ids and departments are passed as arrays or null; departments are only used when the
      // filter also implements IDepartmentEventFilter.
      var workCenters = workCenterService
        .GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds?.ToArray(), (filter as IDepartmentEventFilter)?.Departments?.ToArray())
        .ToArray();
      if (workCenters.Length == 0)
        return Array.Empty<MachineDowntimeCategorizationInfo>();
      var workCenterIds = workCenters
        .Select(x => x.Id)
        .ToArray();
      // ToDictionary throws if two returned equipment share an Id.
      var workCenterNames = workCenters
        .ToDictionary(x => x.Id, x => x.Name);
      cancellationToken.ThrowIfCancellationRequested();
      var segmentsByWorkCenter = GetDateTimeSegments(
        workCenterIds,
        filter.Shifts,
        filter.PeriodType,
        filter.DateTimeOffsetFrom,
        filter.DateTimeOffsetUntil);
      cancellationToken.ThrowIfCancellationRequested();
      // Stops early when no work center has any scheduled segment, for example when the period
      // lies outside every selected shift.
      if (!segmentsByWorkCenter.SelectMany(c => c.Value).Any())
        return Array.Empty<MachineDowntimeCategorizationInfo>();
      cancellationToken.ThrowIfCancellationRequested();
      var machineStates = DowntimeReasonService.GetStatesWithDowntime();
      // A null or empty StateTypes keeps every downtime state; otherwise only states present in
      // both sets remain, so a filter naming a non-downtime state contributes nothing.
      if (filter.StateTypes != null && filter.StateTypes.Any()) {
        machineStates = machineStates.Intersect(filter.StateTypes).ToArray();
      }
      // The false argument marks these rows as the current period rather than a comparison period.
      var result = GetDataBySegments(
        workCenterNames,
        segmentsByWorkCenter,
        machineStates,
        filter.DowntimeTypes?.ToArray(),
        filter.ShowJobTypes,
        filter.ShowUnclassified,
        filter.GroupBy,
        false,
        now,
        cancellationToken);
      cancellationToken.ThrowIfCancellationRequested();
      return result.OrderByDescending(x => x.Duration);
    }
    /// <summary>
    /// When groupBy is set, rows are merged per category and given Ids 1, 2, … in group order; for
    /// example, two reasons in one category with 120 s/2 and 60 s/1 become one row of 180 s, count
    /// 3, Id 1. Otherwise rows are merged per reason and the reason is copied.
    /// </summary>
    private static IEnumerable<MachineDowntimeCategorizationInfo> BuildResult(bool groupBy, IEnumerable<(ReferenceBookReasonsOfDowntimeData Reason, TimeSpan Duration, int Count)> reasons, bool isPreviousPeriod) {
      return groupBy
        ? reasons
          .GroupBy(x => x.Reason.Category)
          .Select((x, i) => new MachineDowntimeCategorizationInfo {
            Reason = new ReferenceBookReasonsOfDowntimeData {
              Id = i + 1,
              Name = x.Key.GetName(),
              Category = x.Key,
            },
            Duration = x.Sum(d => d.Duration).TotalSeconds,
            Count = x.Sum(d => d.Count),
            IsPreviousPeriod = isPreviousPeriod,
          })
        : reasons
          .GroupBy(x => x.Reason)
          .Select(x => new MachineDowntimeCategorizationInfo {
            Reason = new ReferenceBookReasonsOfDowntimeData(x.Key),
            Duration = x.Sum(d => d.Duration).TotalSeconds,
            Count = x.Sum(d => d.Count),
            IsPreviousPeriod = isPreviousPeriod,
          });
    }

    private static IEnumerable<MachineDowntimeCategorizationInfo> GetBySystemReason(
      Dictionary<long, string> workCenterNames,
      ILookup<long, DateTimeSegment> segmentsByWorkCenter,
      SystemDefinedReasonOfDowntime systemDowntimeReason,
      int reasonId) {
      // Takes the first reference reason linked to the given system-defined reason; its data is
      // reused by every row returned below.
      var downtimeReason = Query.All<ReferenceBookReasonsOfDowntime>()
        .FirstOrDefault(downtimeReason => downtimeReason.SystemDefinedReasonOfDowntime == systemDowntimeReason);
      var downtimeReasonData = new ReferenceBookReasonsOfDowntimeData(downtimeReason) {
        Id = reasonId
      };
      // Yields one row per work center key, counting its segments and summing their lengths in
      // seconds; the name lookup throws if a key is absent from workCenterNames.
      return segmentsByWorkCenter
        .Select(x => new MachineDowntimeCategorizationInfo {
          Count = x.Count(),
          Duration = x.Sum(v => v.Duration).TotalSeconds,
          EquipmentId = x.Key,
          EquipmentName = workCenterNames[x.Key],
          Reason = downtimeReasonData
        });
    }
    /// <summary>
    /// AsEnumerable moves the dictionary build into memory after the projection, giving an Id-keyed
    /// map of every reference reason with its type.
    /// </summary>
    private Dictionary<long, ReferenceBookReasonsOfDowntimeData> GetReasonsOfDowntimes() {
      return Query.All<ReferenceBookReasonsOfDowntime>()
        .Select(x => new ReferenceBookReasonsOfDowntimeData {
          Name = x.Name,
          Category = x.ReasonCategory,
          Color = x.Color,
          Type = new ReferenceBookOfDowntimeReasonTypeModel {
            Name = x.ReasonType.Name,
            InnerGuid = x.ReasonType.InnerGuid,
            Id = x.ReasonType.Id,
          },
          Id = x.Id
        })
        .AsEnumerable()
        .ToDictionary(x => x.Id, x => x);
    }
    /// <summary>
    /// A null filterPeriod passes a null period Id; ToDictionary throws if the service returns one
    /// work center twice.
    /// </summary>
    private Dictionary<long, DateTimeSegments> GetDateTimeSegments(long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod filterPeriod, DateTimeOffset from, DateTimeOffset until) {
      var filter = scheduleAnalyticService.CreateScheduleFilter(from, until, shiftsFilter, filterPeriod?.Id);
      return scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter)
        .ToDictionary(x => x.WorkCenterId, x => new DateTimeSegments(x.ScheduleSegments.Select(y => new DateTimeSegment(y.Start, y.End))));
    }
    private IEnumerable<MachineDowntimeCategorizationInfo> GetDataBySegments(Dictionary<long, string> workCenterNames, Dictionary<long, DateTimeSegments> segmentsByWorkCenter, MachineStateType[] stateTypes, DowntimeCategory[] downtimeCategories, StateCoverType[] showJobTypes, bool showUnclassified, bool groupBy, bool isPreviousPeriod, DateTimeOffset now, CancellationToken cancellationToken) {
      // Must run before the downtime grouping, because it removes maintenance, innovation and
      // adjustment time from segmentsByWorkCenter in place.
      var reasonsData = GetReasonsData(workCenterNames, segmentsByWorkCenter, showJobTypes);
      cancellationToken.ThrowIfCancellationRequested();
      // Flattens the dictionary into (work center id, segment) pairs for grouping by downtime
      // reason.
      var segmentsEnumerable = segmentsByWorkCenter.SelectMany(x => x.Value.Select(v => (x.Key, v)));
      var data = GetGroupedDowntimeReasons(segmentsEnumerable, stateTypes, downtimeCategories, showUnclassified, now).ToArray();
      cancellationToken.ThrowIfCancellationRequested();
      // Rows whose total duration is zero are dropped.
      var filteredResult = BuildResult(groupBy, data, isPreviousPeriod).Where(x => x.Duration > 0).ToArray();
      // System-reason rows are numbered after the regular rows: with 3 regular rows they get Ids
      // 4, 5 and so on, replacing the 0 set in GetReasonsData.
      var seed = filteredResult.Length;
      foreach (var result in reasonsData) {
        result.Reason.Id = ++seed;
      }
      return filteredResult.Union(reasonsData).OrderByDescending(x => x.Duration);
    }

    private IEnumerable<MachineDowntimeCategorizationInfo> GetReasonsData(Dictionary<long, string> workCenterNames, Dictionary<long, DateTimeSegments> segmentsByWorkCenter, StateCoverType[] showJobTypes) {
      var data = new List<MachineDowntimeCategorizationInfo>();
      // No selected job types means no system-reason rows and no segments are excluded.
      if (showJobTypes == null || !showJobTypes.Any())
        return data;

      // Starts as an empty lookup; each supported cover type replaces it.
      var maintenanceSegments = Array.Empty<(long EquipmentId, DateTimeSegment Segment)>()
        .ToLookup(x => x.EquipmentId, x => x.Segment);

      var showStateCovers = StateCoverTypeHelper.GetPrioritizedStateCoverTypes(showJobTypes);

      foreach (var showStateCover in showStateCovers) {
        // Rebuilt on every pass because earlier passes already excluded their intervals, so a
        // later cover type only sees time not yet claimed.
        var allSegments = segmentsByWorkCenter
          .SelectMany(c => c.Value.Select(v => (c.Key, v)))
          .ToArray();
        SystemDefinedReasonOfDowntime reasonOfDowntime;
        switch (showStateCover) {
        case StateCoverType.Maintenance:
          maintenanceSegments = maintenanceHelper.GetMaintenanceSegments(allSegments);
          reasonOfDowntime = SystemDefinedReasonOfDowntime.Maintenance;
          break;
        case StateCoverType.Innovation:
          maintenanceSegments = maintenanceHelper.GetProductionSegments(allSegments, ProductionType.Innovation);
          reasonOfDowntime = SystemDefinedReasonOfDowntime.Innovation;
          break;
        case StateCoverType.Adjustment:
          maintenanceSegments = maintenanceHelper.GetProductionSegments(allSegments, ProductionType.Adjustment);
          reasonOfDowntime = SystemDefinedReasonOfDowntime.Adjustment;
          break;
        // Cover types other than these three are skipped without excluding anything.
        default:
          continue;
        }
        // Indexing a lookup with a missing key yields an empty sequence, so work centers without
        // matching intervals keep their segments unchanged.
        foreach (var segment in segmentsByWorkCenter) {
          segment.Value.Exclude(maintenanceSegments[segment.Key]);
        }
        // Id 0 is temporary; GetDataBySegments renumbers these rows.
        var informationData = GetBySystemReason(
          workCenterNames,
          maintenanceSegments,
          reasonOfDowntime,
          0);
        // Collapses the per-work-center rows into a single total per reason; equipment id and name
        // are not carried into the merged row.
        data.AddRange(informationData
          .GroupBy(x => x.Reason)
          .Select(gr => new MachineDowntimeCategorizationInfo {
            Count = gr.Sum(x => x.Count),
            Duration = gr.Sum(x => x.Duration),
            Reason = gr.Key
          }));
      }
      return data;
    }

    /// <summary>
    /// Stores the injected services; GetData relies on all four.
    /// </summary>
    public MachineDowntimeCategorizationAnalytics(IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService workCenterService, MaintenanceHelper maintenanceHelper, global::DORSANEX.Core.Services.IDateTimeOffsetProvider timeProvider) {
      this.scheduleAnalyticService = scheduleAnalyticService;
      this.workCenterService = workCenterService;
      this.maintenanceHelper = maintenanceHelper;
      this.timeProvider = timeProvider;
    }
  }
}
