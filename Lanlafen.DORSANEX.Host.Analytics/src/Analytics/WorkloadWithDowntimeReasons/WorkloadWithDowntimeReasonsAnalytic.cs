using System.Runtime.CompilerServices;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState;
using Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkloadWithDowntimeReasons;

/// <summary>
/// Builds per-work-center totals of time in each extended machine state, and per reason within it the
/// time and the count of distinct downtime records, over the filter's date range.
/// </summary>
public class WorkloadWithDowntimeReasonsAnalytic(
    IDatabaseContext dbContext,
    IEquipmentDataService workCenterService,
    IDowntimeReasonService downtimeReasonService,
    IScheduleAnalyticService scheduleAnalyticService,
    WorkCenterExtendedStateSegmentProvider stateProvider,
    DowntimeReasonRecordProvider downtimeReasonRecordProvider) : IWorkloadWithDowntimeReasonsAnalytic
{
    private readonly IDatabaseContext dbContext = dbContext;
    private readonly IEquipmentDataService workCenterService = workCenterService;
    private readonly IDowntimeReasonService downtimeReasonService = downtimeReasonService;
    private readonly IScheduleAnalyticService scheduleAnalyticService = scheduleAnalyticService;
    private readonly WorkCenterExtendedStateSegmentProvider stateProvider = stateProvider;
    private readonly DowntimeReasonRecordProvider downtimeReasonRecordProvider = downtimeReasonRecordProvider;

    public async Task<WorkloadWithDowntimeReasonsAnalyticResult> GetDataAsync(
        WorkloadWithDowntimeReasonsAnalyticFilter filter,
        CancellationToken cancellationToken)
    {
        var query = dbContext.Session.Query.All<ReferenceBookReasonsOfDowntime>();
        // Loads every downtime reason, not only those used in the range, so the view can name and
        // colour any reason id it receives.
        var reasonData = await query
            .Select(
                x => new
                {
                    x.Id,
                    x.Color,
                    x.Name,
                    Category = x.ReasonCategory,
                    x.SortOrder
                })
            .ToDictionaryAsync(x => x.Id, x => x, cancellationToken);

        var dataByWorkCenter = await GetDataByWorkCenterAsync(filter, cancellationToken);

        return new WorkloadWithDowntimeReasonsAnalyticResult
        {
            DefaultReasonId = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.Default).Id,
            WorkCentersData = dataByWorkCenter,
            ReasonNamesAndColors = reasonData.Values.ToDictionary(x => x.Id, x => Tuple.Create(x.Name, x.Color)),
        };
    }

    /// <summary>
    /// One slice of the overlay. Both ids are null when no downtime record covers the slice.
    /// </summary>
    private readonly record struct OverlayRecord(
        DateTimeOffset Start,
        DateTimeOffset End,
        ExtendedMachineStateType ExtendedMachineState,
        long? DowntimeReasonId,
        long? DowntimeReasonRecordId);

    /// <summary>
    /// The result holds a state as the host's MachineStateType with the job type beside it: Maintenance and
    /// Innovation job time is switched-on time of that job type, as ExtendedStateBarChartStateData records a cover
    /// type; the other extended states are the machine states of the same name.
    /// </summary>
    private static (MachineStateType State, StateCoverType? Type) ToStateAndType(ExtendedMachineStateType state) =>
        state switch
        {
            ExtendedMachineStateType.Production => (MachineStateType.Production, null),
            ExtendedMachineStateType.EmergencyStop => (MachineStateType.EmergencyStop, null),
            ExtendedMachineStateType.Adjustment => (MachineStateType.Adjustment, null),
            ExtendedMachineStateType.SwitchedOn => (MachineStateType.SwitchedOn, null),
            ExtendedMachineStateType.SwitchedOff => (MachineStateType.SwitchedOff, null),
            ExtendedMachineStateType.Maintenance => (MachineStateType.SwitchedOn, StateCoverType.Maintenance),
            ExtendedMachineStateType.Innovation => (MachineStateType.SwitchedOn, StateCoverType.Innovation),
            _ => (MachineStateType.Undefined, null),
        };

    private async Task<List<WorkloadWithDowntimeReasonsWorkCenterData>> GetDataByWorkCenterAsync(WorkloadWithDowntimeReasonsAnalyticFilter filter, CancellationToken cancellationToken)
    {
        var workCenterList = workCenterService.GetAvailableEquipments<EquipmentInventoryNumberModel>(filter.WorkCenterIds, filter.DepartmentIds);

        // Iterating this dictionary gives work centers in name order. This ordering rests on
        // insertion order, which Dictionary does not guarantee once entries are removed.
        var workCenterNames = workCenterList
            .OrderBy(x => x.Name)
            .ToDictionary(key => key.Id, key => key);

        IReadOnlyList<WorkCenterScheduleSegments> workCenterSchedules = [];
        // With no shifts chosen no schedule is loaded, so records are not limited to shifts.
        if (!filter.Shifts.IsEmpty())
            workCenterSchedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterNames.Keys,
                scheduleAnalyticService.CreateScheduleFilter(filter.From, filter.To, filter.Shifts, filter.PeriodType), cancellationToken);

        var schedules = workCenterSchedules
            .ToDictionary(x => x.WorkCenterId, x => x);

        var result = new List<WorkloadWithDowntimeReasonsWorkCenterData>();

        foreach (var (workCenterId, workCenter) in workCenterNames)
        {
            var schedule = schedules.GetValueOrDefault(workCenterId);
            var stateSegments = await stateProvider.GetExtendedStateSegmentsAsync(workCenterId, filter.From, filter.To, filter.ShowJobTypes, schedule, cancellationToken)
                .ToArrayAsync(cancellationToken);
            // Finished records carry their reason, Active ones reason 0; each status comes in start order, so they are merged.
            var downtimeReasonRecordsSegments = downtimeReasonRecordProvider.GetRecordsAsync(workCenterId, filter.From, filter.To, schedule,
                    [DowntimeStatus.Finished, DowntimeStatus.Active], [], [], cancellationToken)
                .OrderBy(x => x.Start);

            // The overlay cuts both sources at each other's boundaries; the slices are clipped to the
            // filter range below. Each resulting slice carries at most one state and one downtime record.
            var overlayRecords = downtimeReasonRecordsSegments.OverlayByAsync(stateSegments,
                (downtimeReasonRecord, machineState, start, end) => new OverlayRecord(
                    start,
                    end,
                    machineState?.Type ?? default,
                    downtimeReasonRecord?.DowntimeReasonId,
                    downtimeReasonRecord?.Id),
                cancellationToken);

            var workloadWithDowntimeReasonDatums = new Dictionary<ExtendedMachineStateType, WorkloadWithDowntimeReasonData>();
            var aggregatedRecordsByState = new Dictionary<ExtendedMachineStateType, Dictionary<long, HashSet<long>>>();

            // Наложение завершено, теперь агрегируем записи
            await foreach (var record in overlayRecords)
            {
                // Downtime records are not cut to the range (the states are), so their slices are clipped here.
                var start = record.Start < filter.From ? filter.From : record.Start;
                var end = record.End > filter.To ? filter.To : record.End;
                if (start >= end)
                    continue;
                var duration = end - start;

                if (!aggregatedRecordsByState.TryGetValue(record.ExtendedMachineState, out var aggregatedRecords))
                    aggregatedRecordsByState[record.ExtendedMachineState] = aggregatedRecords = [];
                if (!workloadWithDowntimeReasonDatums.TryGetValue(record.ExtendedMachineState, out var datum))
                {
                    var (state, type) = ToStateAndType(record.ExtendedMachineState);
                    workloadWithDowntimeReasonDatums[record.ExtendedMachineState] = datum = new WorkloadWithDowntimeReasonData { State = state, Type = type };
                }

                // Durations add up per state across all slices. For example, slices of 10 and 25
                // minutes in one state give 35 minutes.
                datum.Duration += duration;

                // A slice with no downtime record has a null reason id and is grouped under key 0,
                // not under the default "no reason" id.
                if (!aggregatedRecords.TryGetValue(record.DowntimeReasonId.GetValueOrDefault(), out var recordsInGroup))
                    aggregatedRecords.Add(record.DowntimeReasonId.GetValueOrDefault(), recordsInGroup = []);

                // Each reason's set holds distinct record ids, so overlay slices cut from one
                // record are counted once. Slices with no downtime record all collapse to id 0
                // under reason 0.
                recordsInGroup.Add(record.DowntimeReasonRecordId.GetValueOrDefault());

                // The reason's time within the state adds up the same way.
                if (!datum.ReasonStats.TryGetValue(record.DowntimeReasonId.GetValueOrDefault(), out var stat))
                    datum.ReasonStats.Add(record.DowntimeReasonId.GetValueOrDefault(), stat = new WorkloadWithDowntimeReasonStat());
                stat.Duration += duration;
            }

            // Every state and reason seen in the overlay gets an entry in both dictionaries, so these
            // indexer lookups find them.
            foreach (var (machineState, groupedRecords) in aggregatedRecordsByState)
            {
                var workloadWithDowntimeReasonDatum = workloadWithDowntimeReasonDatums[machineState];
                foreach (var records in groupedRecords)
                    workloadWithDowntimeReasonDatum.ReasonStats[records.Key].Count = records.Value.Count;
            }

            result.Add(new WorkloadWithDowntimeReasonsWorkCenterData
            {
                WorkCenterId = workCenterId,
                WorkCenterName = workCenter.Name ?? string.Empty,
                InventoryNumber = workCenter.InventoryNumber,
                StateData = workloadWithDowntimeReasonDatums.Values
            });
        }

        return result;
    }
}
