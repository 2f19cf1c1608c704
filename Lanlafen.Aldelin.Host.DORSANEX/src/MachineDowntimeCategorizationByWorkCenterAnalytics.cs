/*
 * Computes downtime totals per work center over a filtered date range, split by downtime reason or
 * by reason category, and can repeat the same totals for the preceding period. GetData resolves
 * the work centers and their scheduled segments, then calls GetResult once for each period.
 * GetResult loads state records over the segments' span and can cut maintenance, innovation and
 * setup job periods out of them through CalculateDataForJobTypes. It then pairs each state that
 * falls inside the segments with its downtime reasons. PrepareResult groups those pairs and
 * GetGroupInfo sums their clipped durations, while job periods are appended as extra rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DORSANEX.Core.Services;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using MachineStateType = Lanlafen.DORSANEX.Contracts.MachineStateType;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// The only fields are the injected services, so every working dictionary is rebuilt on each
/// GetData call and nothing carries over between calls.
/// </summary>
public class MachineDowntimeCategorizationByWorkCenterAnalytics
{
    private readonly IScheduleAnalyticService scheduleAnalyticService;
    private readonly IEquipmentDataService workCenterService;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly EquipmentSummaryService workCenterSummaryService;
    private readonly IDowntimeReasonService downtimeReasonService;
    private readonly JobService jobService;
    private readonly PeriodService periodService;

    private Dictionary<long, DateTimeSegments> GetDateTimeSegments(long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod filterPeriod,
        DateTimeOffset from, DateTimeOffset until)
    {
        // Passing only the period id, or null when no period type is set, lets the schedule
        // service resolve the period itself.
        var filter = scheduleAnalyticService.CreateScheduleFilter(
            from,
            until,
            shiftsFilter,
            filterPeriod?.Id
        );

        // Schedule segments become one DateTimeSegments per work center id; ToDictionary throws if
        // the service returns the same work center twice.
        return scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter)
            .ToDictionary(x => x.WorkCenterId,
                x => new DateTimeSegments(
                    x.ScheduleSegments.Select(y => new DateTimeSegment(y.Start, y.End))));
    }

    private List<MachineDowntimeCategorizationInfo> GetResult(
        Dictionary<long, DateTimeSegments> segmentsByWorkCenter,
        Dictionary<long, string> workCenterNames,
        StateCoverType[] showJobTypes,
        DowntimeCategory[] downtimeCategories,
        MachineStateType[] statesWithDowntimeFiltered,
        Dictionary<StateCoverType, ProductTypeInfoContext> productTypeInfo,
        bool showUnclassified,
        bool groupBy,
        bool isPreviousPeriod, DateTimeOffset now)
    {
        // The work center id list comes from the names map, so both the state query and the loop
        // cover exactly the work centers GetData resolved.
        var workCenterIds = workCenterNames.Keys.ToArray();
        // Returning early here also guards the Min and Max calls below, which throw on an empty
        // sequence.
        if (!segmentsByWorkCenter.SelectMany(c => c.Value).Any())
            return new List<MachineDowntimeCategorizationInfo>();
        // A single state query spans the earliest segment start to the latest segment end across
        // all work centers; each work center's records are narrowed back to its own segments
        // further down.
        var minDateTime = segmentsByWorkCenter.SelectMany(c => c.Value).Min(c => c.StartDate);
        var maxDateTime = segmentsByWorkCenter.SelectMany(c => c.Value).Max(c => c.EndDate);
        var availableStates = workCenterSummaryService
            .GetModelsWithDowntimeInfoWithoutCacheManualGrouping(workCenterIds, minDateTime,
                maxDateTime, statesWithDowntimeFiltered);
        var stateModels = new List<EquipmentStateWithDowntimeInfoRecordModel>();
        foreach (var workCenterName in workCenterNames)
        {
            var workCenterId = workCenterName.Key;
            // The indexer expects the schedule map to hold an entry for every work center in the
            // names map; a missing id throws instead of being skipped.
            var workCenterScheduleSegments = segmentsByWorkCenter[workCenterId];
            if (!workCenterScheduleSegments.Any()) continue;
            if (!availableStates.TryGetValue(workCenterId, out var models)) continue;
            if (showJobTypes != null && showJobTypes.Any())
            {
                // Job periods must be removed before the event-log filter so that time spent on
                // maintenance, innovation or setup is not also counted as downtime.
                models = CalculateDataForJobTypes(now, productTypeInfo, workCenterId,
                    workCenterName.Value,
                    workCenterScheduleSegments, models, showJobTypes);
            }

            var eventsList =
                EventLogDiagramManager.GetEventLogFilteredByDateTimeSegments(models,
                    workCenterScheduleSegments, now);
            var states = downtimeReasonService.GetDowntimeClassifiedStates(workCenterId);
            // A state is kept if it carries downtime info or its type is one this work center
            // classifies as downtime, even when it has no recorded reasons yet.
            stateModels.AddRange(eventsList.Where(c => c.DowntimeInfo != null || states.Contains(c.Type)).ToList());
        }
        
        // Each state expands into one Context per reason; states without downtime info take the
        // list from GetMissedReasonsList, so a state with three reasons yields three pairs.
        var query = stateModels
            .SelectMany(c => c.DowntimeInfo?.Reasons ?? c.GetMissedReasonsList(),
                (stateModel, downtimeReasonModel) => new Context
                {
                    StateModel = stateModel,
                    DowntimeReasonModel = downtimeReasonModel
                });
        if (!showUnclassified) query = query.Where(c => c.DowntimeReasonModel.Status != DowntimeStatus.Unclassified);
        
        // PrepareResult assigns its own reason ids in grouped mode, so the job-type ids below are
        // counted from its row count.
        var result = PrepareResult(workCenterNames, now, query, downtimeCategories, groupBy, isPreviousPeriod);
        
        if (showJobTypes != null)
        {
            foreach (var stateCoverType in showJobTypes.GetPrioritizedStateCoverTypes())
            {
                var durations = productTypeInfo[stateCoverType].Durations;
                foreach (var duration in durations.Values)
                {
                    // With 3 result rows, a job row gets Id 3 when unclassified rows are shown and
                    // Id 4 when they are hidden.
                    if (duration.Reason != null)
                        duration.Reason.Id = showUnclassified ? result.Count : result.Count + 1;
                    duration.IsPreviousPeriod = isPreviousPeriod;
                }
                // Each period gets its own productTypeInfo instance, so Durations holds only the
                // entries found for this call.
                result.AddRange(durations.Values);
            }
        }
        return result;
    }

    private Dictionary<StateCoverType, ProductTypeInfoContext> GetProductTypeInfo(
        StateCoverType[] showJobTypes)
    {
        // An empty map means GetResult adds no job-type rows and CalculateDataForJobTypes is never
        // reached.
        if (showJobTypes == null || !showJobTypes.Any())
            return new Dictionary<StateCoverType, ProductTypeInfoContext>();

        // All reference-book reasons are read once, and each job type is matched against that
        // array.
        var downtimeReasons = downtimeReasonService.Get().ToArray();

        var productTypeInfo = showJobTypes.ToDictionary(
            x => x,
            x =>
            {
                // ReferenceBookReasonModel stays null when no reasons entry carries the matching
                // system-defined reason; job rows then have no Reason, and GetResult skips the id
                // assignment for them.
                var systemDefinedReasonOfDowntime = EventLogDiagramManager.StateCoverTypeToDowntimeReason(x);
                return new ProductTypeInfoContext
                {
                    Durations = new Dictionary<long, MachineDowntimeCategorizationInfo>(),
                    ReferenceBookReasonModel =
                        downtimeReasons.FirstOrDefault(r =>
                            r.SystemDefinedReasonOfDowntime == systemDefinedReasonOfDowntime)
                };
            });
        return productTypeInfo;
    }

    private List<MachineDowntimeCategorizationInfo> PrepareResult(Dictionary<long, string> workCenterNames, 
    DateTimeOffset now, IEnumerable<Context> query, DowntimeCategory[] downtimeCategories,
        bool groupBy, bool isPreviousPeriod)
    {
        var result = new List<MachineDowntimeCategorizationInfo>();
        // Grouped mode merges reasons by category, and the category filter is applied only on this
        // path.
        if (groupBy)
        {
            var id = 0;
            // Each category's id is handed out the first time it appears and reused for other work
            // centers. If category A is found first on work center 5, then category B, then A on
            // work center 7, the ids are 0, 1 and 0.
            var reasonIds = new Dictionary<DowntimeCategory, int>();
            if (downtimeCategories != null && downtimeCategories.Any())
            {
                query = query
                    .Where(c => downtimeCategories.Contains(c.DowntimeReasonModel.Reason.Category));
            }

            foreach (var group in query.GroupBy(m => new
                     {
                         m.DowntimeReasonModel.Reason.Category, m.StateModel.EquipmentId
                     }))
			{
                var workCenterId = group.Key.EquipmentId;
                if (!reasonIds.TryGetValue(group.Key.Category, out var groupId))
                {
                    groupId = id++;
                    reasonIds.Add(group.Key.Category, groupId);
                }

                var durationInfo = new MachineDowntimeCategorizationInfo
                {
                    Reason = new ReferenceBookReasonsOfDowntimeData
                    {
                        Id = groupId,
                        Name = group.Key.Category.GetName()
                    },
                    EquipmentId = workCenterId,
                    EquipmentName = workCenterNames[workCenterId],
                    IsPreviousPeriod = isPreviousPeriod
                };
                var groupInfo = GetGroupInfo(group.ToArray(), now);
                durationInfo.Duration = groupInfo.Item1;
                durationInfo.Count = groupInfo.Item2;
                durationInfo.Commentary = groupInfo.Item3;
                // Groups whose clipped events all come out empty are dropped rather than shown as
                // zero-duration rows.
                if (durationInfo.Duration > 0)
                {
                    result.Add(durationInfo);
                }
            }

            return result;
        }


        // Ungrouped mode keys on the reason itself together with the work center, so each row
        // keeps the reason object taken from the data.
        foreach (var group in query.GroupBy(m => new
                 {
                     m.DowntimeReasonModel.Reason, m.StateModel.EquipmentId
                 }))
		{

            var workCenterId = group.Key.EquipmentId;
            var durationInfo = new MachineDowntimeCategorizationInfo
            {
                Reason = group.Key.Reason,
                EquipmentId = workCenterId,
                EquipmentName = workCenterNames[workCenterId],
                IsPreviousPeriod = isPreviousPeriod
            };
            var groupInfo = GetGroupInfo(group.ToArray(), now);
            durationInfo.Duration = groupInfo.Item1;
            durationInfo.Count = groupInfo.Item2;
            durationInfo.Commentary = groupInfo.Item3;
            if (durationInfo.Duration > 0)
            {
                result.Add(durationInfo);
            }
        }

        return result;
    }
    
    private List<EquipmentStateWithDowntimeInfoRecordModel> CalculateDataForJobTypes(DateTimeOffset now, 
        Dictionary<StateCoverType, ProductTypeInfoContext> productTypeInfo,
        long workCenterId, string workCenterName, DateTimeSegments workCenterScheduleSegments, 
        List<EquipmentStateWithDowntimeInfoRecordModel> models, StateCoverType[] showJobTypes)
    {
        // Job periods are fetched and clipped over this work center's overall span, from its first
        // segment start to its last segment end, rather than segment by segment.
        var minDateTime = workCenterScheduleSegments.Min(c => c.StartDate);
        var maxDateTime = workCenterScheduleSegments.Max(c => c.EndDate);
        // Because each pass excludes its periods from models, later types in the prioritized order
        // only cut time that earlier types left in the records.
        foreach (var stateCoverType in showJobTypes.GetPrioritizedStateCoverTypes())
        {
            var durations = productTypeInfo[stateCoverType].Durations;
            var referenceBookReasonModel = productTypeInfo[stateCoverType].ReferenceBookReasonModel;
            IList<IStartedPeriodDto> periods;
            switch (stateCoverType)
            {
                case StateCoverType.Maintenance:
                    periods = jobService.GetRunningMaintenancePeriods(workCenterId, minDateTime, maxDateTime).Cast<IStartedPeriodDto>().ToList();
                    break;
                case StateCoverType.Innovation:
                    periods = jobService.GetRunningInnovationPeriods(workCenterId, minDateTime, maxDateTime).Cast<IStartedPeriodDto>().ToList();
                    break;
                case StateCoverType.Adjustment:
                    periods = jobService.GetRunningProductionPeriods(workCenterId, minDateTime, maxDateTime, 
                        ProductionType.Setup).Cast<IStartedPeriodDto>().ToList();
                    break;
                case StateCoverType.Production:
                case StateCoverType.ProductionPartial:
                case StateCoverType.NightTimeProduction:
                // Production-like and unknown types produce no row and leave models unchanged.
                default:
                    continue;
            }
            var clippedPeriods = periods.AsMutableSegmentList().Clip(minDateTime, maxDateTime);
            if (!clippedPeriods.Any()) continue;
            // Only one entry per work center is kept for each type. Clipped periods of 600 s and
            // 1200 s give Count 2 and Duration 1800.
            durations[workCenterId] = new MachineDowntimeCategorizationInfo
            {
                Count = clippedPeriods.Count,
                Duration = clippedPeriods.Aggregate(0d, (double sum, IStartedPeriodDto dto) =>
                    sum + (dto.EndTime - dto.StartTime).TotalSeconds),
                EquipmentId = workCenterId,
                EquipmentName = workCenterName,
                Reason = referenceBookReasonModel
            };
            // Open-ended records are read as ending at now. The setters and clone callback let
            // Exclude trim or copy records where a job period overlaps them, and the trimmed list
            // replaces models for the next type.
            models = models.AsMutableSegmentList(x => x.StartDate, x => x.EndDate.GetValueOrDefault(now),
                    (x, left) => x.StartDate = left,
                    (x, right) => x.EndDate = right,
                    value => (EquipmentStateWithDowntimeInfoRecordModel) value.Clone())
                .Exclude(clippedPeriods).ToList();
        }
        return models;
    }

    private (double, int, string) GetGroupInfo(IEnumerable<Context> group,DateTimeOffset now)
    {
        var allComments = new List<string>();
        double duration = 0;
        var count = 0;
        foreach (var model in group)
        {
            // The reason interval is clipped to its state's interval. A state from 10:00 to 10:30
            // with a reason from 09:50 to 10:40 counts 10:00 to 10:30, which is 1800 seconds.
            var startDate = model.DowntimeReasonModel.StartDate;
            if (startDate < model.StateModel.StartDate)
                startDate = model.StateModel.StartDate;
            // An open reason or state end is taken as now, so ongoing downtime counts up to the
            // moment of the request.
            var endDate = model.DowntimeReasonModel.EndDate ?? now;
            if (endDate > (model.StateModel.EndDate ?? now))
                endDate = model.StateModel.EndDate ?? now;
            // Pairs with no overlap are skipped before their comments are read, so their operator
            // comments do not appear in the commentary.
            if (endDate <= startDate) continue;
            var eventDuration = new DateTimeSegment(startDate, endDate).Duration.TotalSeconds;
            if (eventDuration > 0)
            {
                duration += eventDuration;
                count++;
            }
            if (!string.IsNullOrEmpty(model.DowntimeReasonModel.OperatorComment))
            {
                allComments.Add(model.DowntimeReasonModel.OperatorComment);
            }
        }

        // Non-empty comments are joined in group order, separated by "; ".
        var commentary = String.Join("; ", allComments);
        return (duration, count, commentary);
    }
    
    public IEnumerable<MachineDowntimeCategorizationInfo> GetData(StateTypeEventFilter filter, 
        CancellationToken cancellationToken = default)
    {
        // Cancellation is checked between each costly stage, so a cancelled request stops before
        // the next service call.
        cancellationToken.ThrowIfCancellationRequested();
        var now = timeProvider.Now;
        var workCenters = workCenterService
            .GetAvailableEquipments<EquipmentThinModel>(filter.ItemIds?.ToArray(),
                (filter as IDepartmentEventFilter)?.Departments?.ToArray())
            .ToArray();

        // No accessible work centers matching the id and department filters means no rows.
        if (!workCenters.Any()) return Array.Empty<MachineDowntimeCategorizationInfo>();

        var workCenterIds = workCenters.Select(x => x.Id).ToArray();
        var workCenterNames = workCenters.ToDictionary(x => x.Id, x => x.Name);
        var statesWithDowntime = DowntimeReasonService.GetStatesWithDowntime();
        // An empty StateTypes list keeps every downtime-capable state; otherwise only the overlap
        // is kept, which can be empty.
        if (filter.StateTypes.Any())
        {
            statesWithDowntime = statesWithDowntime.Intersect(filter.StateTypes).ToArray();
        }
        cancellationToken.ThrowIfCancellationRequested();
        
        var datesByWorkCenters = GetDateTimeSegments(workCenterIds, filter.Shifts, filter.PeriodType, filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil);
        cancellationToken.ThrowIfCancellationRequested();
        
        var prevDatesByWorkCenters = new Dictionary<long, DateTimeSegments>();
        if (filter.BuildPrevPeriodData)
        {
            // When no period type is given, the previous period is computed as a day.
            var period = periodService.GetPreviousPeriod(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, filter.PeriodType?.Id ?? FilterPeriodType.Day);
            prevDatesByWorkCenters = GetDateTimeSegments(workCenterIds, filter.Shifts, filter.PeriodType, period.StartDate, period.EndDate);
        }

        // Both periods are checked together, so the previous period alone is enough to continue.
        if (!datesByWorkCenters.SelectMany(c => c.Value).Concat(prevDatesByWorkCenters.SelectMany(c => c.Value)).Any())
        {
            return Array.Empty<MachineDowntimeCategorizationInfo>();
        }
        
        cancellationToken.ThrowIfCancellationRequested();
        // The previous period gets its own map from a second GetProductTypeInfo call, so its job
        // rows are kept apart from the current period's rows.
        var productTypeInfo = GetProductTypeInfo(filter.ShowJobTypes);
        var result = GetResult(datesByWorkCenters, workCenterNames, filter.ShowJobTypes?.ToArray(),
            filter.DowntimeTypes?.ToArray(), statesWithDowntime, productTypeInfo, filter.ShowUnclassified, filter.GroupBy, false, now);
        cancellationToken.ThrowIfCancellationRequested();

        var prevResult = new List<MachineDowntimeCategorizationInfo>();
        if (filter.BuildPrevPeriodData)
        {
            prevResult = GetResult(prevDatesByWorkCenters, workCenterNames, filter.ShowJobTypes?.ToArray(),
                filter.DowntimeTypes?.ToArray(), statesWithDowntime, GetProductTypeInfo(filter.ShowJobTypes), filter.ShowUnclassified,
                filter.GroupBy, true, now);
        }

        cancellationToken.ThrowIfCancellationRequested();
        // Rows from both periods are mixed and told apart only by IsPreviousPeriod. Within each
        // work center name, the longest downtime comes first.
        return result
            .Concat(prevResult)
            .OrderBy(x => x.EquipmentName)
            .ThenByDescending(x => x.Duration);
    }
    
    public MachineDowntimeCategorizationByWorkCenterAnalytics(
        IScheduleAnalyticService scheduleAnalyticService,
        IEquipmentDataService workCenterService, 
        IDateTimeOffsetProvider timeProvider,
        EquipmentSummaryService workCenterSummaryService,
        IDowntimeReasonService downtimeReasonService,
        JobService jobService,
        PeriodService periodService)
    {
        this.scheduleAnalyticService = scheduleAnalyticService;
        this.workCenterService = workCenterService;
        this.timeProvider = timeProvider;
        this.workCenterSummaryService = workCenterSummaryService;
        this.downtimeReasonService = downtimeReasonService;
        this.jobService = jobService;
        this.periodService = periodService;
    }

    /// <summary>
    /// Carries one state record with one of its downtime reasons, so that grouping can key on
    /// reason or category and on the state's work center.
    /// </summary>
    private class Context
    {
        public required EquipmentStateWithDowntimeInfoRecordModel StateModel { get; set; }

        public required DowntimeReasonModel DowntimeReasonModel { get; set; }
    }

    /// <summary>
    /// Collects one job-type row per work center id for a single period, along with the
    /// reference-book reason shared by those rows.
    /// </summary>
    private class ProductTypeInfoContext
    {
        public required Dictionary<long, MachineDowntimeCategorizationInfo> Durations { get; set; }

        public ReferenceBookReasonsOfDowntimeData ReferenceBookReasonModel { get; set; }
    }
}
