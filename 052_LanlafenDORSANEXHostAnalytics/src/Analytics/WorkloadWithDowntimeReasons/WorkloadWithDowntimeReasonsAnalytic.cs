using System.Runtime.CompilerServices;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Analytics.Providers.WorkCenterExtendedState;
using Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.WorkloadWithDowntimeReasons;

/// <summary>
/// Builds per-work-center totals of time in each extended machine state and counts of distinct
/// downtime records per reason over the filter's date range.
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
            DefaultReasonId = DowntimeReasonService.GetSystemDefinedReason(SystemDefinedReasonOfDowntime.NoReason).Id,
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


    private async Task<List<WorkloadWithDowntimeReasonsWorkCenterData>> GetDataByWorkCenterAsync(WorkloadWithDowntimeReasonsAnalyticFilter filter, CancellationToken cancellationToken)
    {
        var workCenterList = workCenterService.GetList(cancellationToken);

        // Iterating this dictionary gives work centers in name order. This ordering rests on
        // insertion order, which Dictionary does not guarantee once entries are removed.
        var workCenterNames = workCenterList
            .OrderBy(x => x.Name)
            .ToDictionary(key => key.Id, key => key.Name);

        var workCenterSchedules = await scheduleAnalyticService.GetWorkCenterSchedules(filter.DateTimeRange, cancellationToken);

        var calendarIds = workCenterSchedules
            .ToDictionary(x => x.WorkCenterId, x => x);

        var result = new List<WorkloadWithDowntimeReasonsWorkCenterData>();

        foreach (var (workCenterId, workCenterName) in workCenterNames)
        {
            var stateSegments = await stateProvider.Get(workCenterId, filter.DateTimeRange, cancellationToken);
            var downtimeReasonRecordsSegments = downtimeReasonRecordProvider.Get(workCenterId, filter.DateTimeRange, cancellationToken);

            // The overlay cuts both sources at each other's boundaries within the filter range.
            // Each resulting slice carries at most one state and one downtime record.
            var overlayRecords = BuildRecordsOverlay(downtimeReasonRecordsSegments, stateSegments,
                filter.DateTimeRange.Start,
                filter.DateTimeRange.End,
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
                if (!aggregatedRecordsByState.TryGetValue(record.ExtendedMachineState, out var aggregatedRecords))
                    aggregatedRecordsByState[record.ExtendedMachineState] = aggregatedRecords = [];
                if (!workloadWithDowntimeReasonDatums.TryGetValue(record.ExtendedMachineState, out var datum))
                    workloadWithDowntimeReasonDatums[record.ExtendedMachineState] = datum = new WorkloadWithDowntimeReasonData();

                var start = record.Start;
                var end = record.End;
                var duration = end - start;

                // Durations add up per state across all slices. For example, slices of 10 and 25
                // minutes in one state give 35 minutes.
                datum.TotalDuration += duration;

                // A slice with no downtime record has a null reason id and is grouped under key 0,
                // not under the default "no reason" id.
                if (!aggregatedRecords.TryGetValue(record.DowntimeReasonId.GetValueOrDefault(), out var recordsInGroup))
                    aggregatedRecords.Add(record.DowntimeReasonId.GetValueOrDefault(), recordsInGroup = []);

                // Each reason's set holds distinct record ids, so overlay slices cut from one
                // record are counted once. Slices with no downtime record all collapse to id 0
                // under reason 0.
                recordsInGroup.Add(record.DowntimeReasonRecordId.GetValueOrDefault());
            }

            // Every state seen in the overlay gets an entry in both dictionaries, so this indexer
            // lookup finds it.
            foreach (var (machineState, groupedRecords) in aggregatedRecordsByState)
            {
                var workloadWithDowntimeReasonDatum = workloadWithDowntimeReasonDatums[machineState];
                foreach (var records in groupedRecords)
                    workloadWithDowntimeReasonDatum.DowntimeRecords.Add(records.Key, records.Value.Count);
            }

            result.Add(new WorkloadWithDowntimeReasonsWorkCenterData
            {
                WorkCenterId = workCenterId,
                CalendarId = calendarIds[workCenterId].CalendarId,
                WorkCenterName = workCenterName ?? string.Empty,
                Data = workloadWithDowntimeReasonDatums
            });
        }

        return result;
    }
}
