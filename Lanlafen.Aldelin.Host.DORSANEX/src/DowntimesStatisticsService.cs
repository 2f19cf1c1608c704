/*
 * Loads downtime reason segments for a set of work centres within a time window, pages them, and
 * builds per-reason and total statistics. GetDataWithStatisticsAsync resolves the reason filter
 * and each work centre's last event time. GetDowntimesAsync then gathers segments from
 * GetDowntimesForWorkCenterAsync, which queries DowntimeReason rows and clips them to the window.
 * The combined list is sorted newest first and paged into DTOs, while GetStatistics walks the full
 * list. Open segments are measured up to the work centre's last event timestamp, or up to the
 * supplied now when there is none.
 */
using System.Runtime.CompilerServices;
using DORSANEX.Adapter.Contracts;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimesStatisticsService(
    IDowntimeAutoclassificationSettingsService downtimeAutoclassificationSettingsService,
    ILastEventTimestampService lastEventTimestampService,
    IDowntimeReasonService downtimeReasonService)
{

    /// <summary>
    /// Returns the skip/take page of segments that overlap from..to, together with statistics over
    /// the whole unpaged set. Reason and work centre names are looked up through dictionaries
    /// loaded once per call, not once per row.
    /// </summary>
    public async Task<DowntimesDataWithStatistics> GetDataWithStatisticsAsync(
        IReadOnlyCollection<long> workCenterIds,
        DateTimeOffset from,
        DateTimeOffset to,
        bool showUnclassifiedOnly,
        IReadOnlyCollection<long> downtimeReasonIds,
        int skip,
        int take,
        DateTimeOffset now,
        CancellationToken cancellationToken)
    {
        // An empty reason filter means every reason the reason service returns; e.g. [] with
        // reasons 1, 2, 3 becomes [1, 2, 3]. The filter only restricts Finished rows further down.
        IReadOnlyCollection<long> downtimeReasonIdsOrAll = downtimeReasonIds.Count != 0
            ? downtimeReasonIds
            : downtimeReasonService.Get().Select(x => x.Id).ToArray();

        Dictionary<long, DateTimeOffset?> lastEventTimestampDic = [];
        // Timestamps are awaited one work centre at a time; a duplicated id just overwrites the
        // same key.
        foreach (long workCenterId in workCenterIds)
        {
            lastEventTimestampDic[workCenterId] = await lastEventTimestampService.GetLastEventTimestampOrDefaultAsync(workCenterId, cancellationToken);
        }
#pragma warning disable ASYNC0001
        // A work centre with no recorded last event falls back to now, so its open segments are
        // measured up to the caller's clock.
        Dictionary<long, DateTimeOffset> lastEventTimestampOrNowDic = lastEventTimestampDic.ToDictionary(kvp => kvp.Key, kvp => kvp.Value ?? now);
#pragma warning restore ASYNC0001
        // Both statuses mean no status filter is applied further down.
        // A downtime still on the default reason is Active, one given a reason Finished (see DowntimeReason).
        IReadOnlyCollection<DowntimeStatus> downtimeStatuses = showUnclassifiedOnly ? [DowntimeStatus.Active] : [DowntimeStatus.Finished, DowntimeStatus.Active];

        // Comes back sorted by newest Start first, with ties broken by the higher Id.
        List<DowntimeReasonSegment> downtimeRecords = (await GetDowntimesAsync(
            workCenterIds, from, to, downtimeStatuses, downtimeReasonIdsOrAll, lastEventTimestampOrNowDic, cancellationToken)).ToList();
        // All reasons are loaded, not only the filtered ones, because Active rows keep their
        // default reason whatever the filter.
        Dictionary<long, ReferenceBookReasonsOfDowntimeDto> reasons = Query.All<ReferenceBookReasonsOfDowntime>()
            .Select(x => new ReferenceBookReasonsOfDowntimeDto { Id = x.Id, Name = x.Name, Color = x.Color })
            .ToDictionary(x => x.Id);
        // Names are loaded only for the requested work centres. Segments come only from these ids,
        // so every WorkCenterId lookup below finds its key.
        Dictionary<long, IdNameModel> workCenters = Query.All<Equipment>()
            .Where(x => workCenterIds.Contains(x.Id))
            .Select(x => new IdNameModel { Id = x.Id, Name = x.Name })
            .ToDictionary(x => x.Id);

        // Counts the returned segments per downtime info; a count above one marks each of them as
        // Split. Only segments that passed the period, state, status and reason filters are
        // counted, so a downtime whose other pieces were filtered out shows as not split.
        Dictionary<long, int> reasonsCountByDowntimeInfo = downtimeRecords
            .GroupBy(x => x.DowntimeInfoId)
            .Select(x => new { DowntimeInfoId = x.Key, Count = x.Count() })
            .ToDictionary(x => x.DowntimeInfoId, x => x.Count);
// TotalCount and Statistics use the full list, while Data holds only the Skip/Take window; e.g. 25
// rows with skip 20 and take 10 give TotalCount 25 and 5 Data rows.
DowntimesDataWithStatistics result = new ()
 {
     Downtimes = new DowntimesDataWithTotalCount()
     {
         TotalCount = downtimeRecords.Count,

         Data = downtimeRecords
         .Skip(skip)
         .Take(take)
         .Select(x => new DowntimeReasonSegmentDto
         {
             Id = x.Id,
             Start = x.Start,
             End = x.End,
             Reason = reasons[x.ReasonId],
             WorkCenter = workCenters[x.WorkCenterId],
             EquipmentStateRecordId = x.RecordId,
             MachineStateType = x.MachineStateType,
             Status = x.Status,
             Split = reasonsCountByDowntimeInfo[x.DowntimeInfoId] > 1,
         }).ToArray()
     },
     Statistics = GetStatistics(downtimeRecords, reasons, lastEventTimestampOrNowDic),
};
        return result;
    }

    /// <summary>
    /// Makes a single pass that groups segments by ReasonId and sums durations in seconds. Each
    /// segment adds to its reason's entry and to the totals, and, when Active, to the unclassified
    /// figures. TotalDowntimesCount is simply the number of segments.
    /// </summary>
    private static DowntimesStatistics GetStatistics(
        List<DowntimeReasonSegment> downtimeRecords,
        Dictionary<long, ReferenceBookReasonsOfDowntimeDto> reasons,
        Dictionary<long, DateTimeOffset> lastEventTimestampOrNowDic)
    {
        Dictionary<long, DowntimeReasonStatisticDto> statisticsData = [];
        int unclassifiedDowntimesCount = 0;
        double unclassifiedDowntimesDuration = 0;
        double totalDowntimesDuration = 0;

        foreach (DowntimeReasonSegment downtimeRecord in downtimeRecords)
        {
            // The first segment seen for a reason creates its entry, which later segments update
            // in place.
            if (!statisticsData.TryGetValue(downtimeRecord.ReasonId, out DowntimeReasonStatisticDto? statisticsRecord))
            {
                statisticsRecord = new DowntimeReasonStatisticDto
                {
                    Reason = reasons[downtimeRecord.ReasonId],
                    Count = 0,
                    Duration = 0
                };
                statisticsData[downtimeRecord.ReasonId] = statisticsRecord;
            }

            DateTimeOffset lastEventTimestampOrNow = lastEventTimestampOrNowDic[downtimeRecord.WorkCenterId];
            // An open End uses its work centre's fallback time; e.g. Start 10:00, no End and a
            // last event at 10:30 give 1800 seconds.
            double duration = ((downtimeRecord.End ?? lastEventTimestampOrNow) - downtimeRecord.Start).TotalSeconds;
            statisticsRecord.Duration += duration;
            statisticsRecord.Count++;
            totalDowntimesDuration += duration;

            // Active is the unclassified status, so these seconds are counted here and have also
            // already been added to totalDowntimesDuration.
            if (downtimeRecord.Status == DowntimeStatus.Active)
            {
                unclassifiedDowntimesCount++;
                unclassifiedDowntimesDuration += duration;
            }
        }

        // StatisticsData exposes the dictionary's values as they are, with no sorting by reason or
        // duration.
        return new DowntimesStatistics
        {
            StatisticsData = statisticsData.Values,
            UnclassifiedDowntimesCount = unclassifiedDowntimesCount,
            UnclassifiedDowntimesDuration = unclassifiedDowntimesDuration,
            TotalDowntimesCount = downtimeRecords.Count,
            TotalDowntimesDuration = totalDowntimesDuration
        };
    }

    /// <summary>
    /// Yields the segments of one work centre that overlap from..to and whose machine state is
    /// classified there, ordered by Start and trimmed to the window. The query runs once, through
    /// ToArray, before the first yield.
    /// </summary>
    private async IAsyncEnumerable<DowntimeReasonSegment> GetDowntimesForWorkCenterAsync(
        long workCenterId,
        DateTimeOffset from,
        DateTimeOffset to,
        IReadOnlyCollection<DowntimeStatus> downtimeStatuses,
        IReadOnlyCollection<long> downtimeReasonIds,
        DateTimeOffset lastEventTimestampOrNow,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The states whose downtimes are classified on this work centre (its autoclassification settings).
        MachineStateType[] machineStateTypes = downtimeReasonService.GetDowntimeClassifiedStates(workCenterId);

        // Overlap test: a row is kept when it starts before to and either has no end or ends after
        // from. E.g. the window 08:00–12:00 keeps 07:00–09:00 and 11:00–open, but drops
        // 12:00–13:00 and 06:00–08:00.
        var templates = Query
            .All<DowntimeReason>()
            .Where(a =>
                a.DowntimeInfo.Record.Equipment.Id == workCenterId &&
                machineStateTypes.Contains(a.DowntimeInfo.Record.Type) &&
                a.StartDate < to &&
                (a.EndDate == null || from < a.EndDate))
            .Select(x => new DowntimeReasonSegment
            {
                Id = x.Id,
                DowntimeInfoId = x.DowntimeInfo.Id,
                ReasonId = x.Reason.Id,
                WorkCenterId = workCenterId,
                Status = x.Status,
                Start = x.StartDate,
                End = x.EndDate,
                MachineStateType = x.DowntimeInfo.Record.Type,
                RecordId = x.DowntimeInfo.Record.Id
            });

        // When both statuses are requested the status filter is skipped; a single-status request,
        // such as unclassified only, keeps just those rows.
        if (downtimeStatuses.Count != 2)
        {
            templates = templates.Where(x => downtimeStatuses.Contains(x.Status));
        }

        // Classified rows must match a requested reason; unclassified ones stay on the default reason.
        templates = templates.Where(x => x.Status != DowntimeStatus.Finished || downtimeReasonIds.Contains(x.ReasonId));

        // Rows are sorted by Start in memory after the query runs; the caller re-sorts the
        // combined list anyway.
        foreach (var t in templates.OrderBy(x => x.Start).ToArray())
        {
            // A record that starts before from and ends after to is clipped at both ends.
            if (t.Start < from)
            {
                // Start moves up to from, End drops to to when it lies past it, and an open End
                // stays null; e.g. 07:00–13:00 in the window 08:00–12:00 becomes 08:00–12:00.
                yield return new DowntimeReasonSegment
                {
                    Id = t.Id,
                    ReasonId = t.ReasonId,
                    DowntimeInfoId = t.DowntimeInfoId,
                    WorkCenterId = t.WorkCenterId,
                    Start = from,
                    End = t.End != null && to < t.End ? to : t.End,
                    MachineStateType = t.MachineStateType,
                    RecordId = t.RecordId,
                    Status = t.Status
                };
            }
            else if (t.End != null && to < t.End)
            {
                // The row starts inside the window but ends after to, so only End is clipped.
                yield return new DowntimeReasonSegment
                {
                    Id = t.Id,
                    ReasonId = t.ReasonId,
                    DowntimeInfoId = t.DowntimeInfoId,
                    WorkCenterId = t.WorkCenterId,
                    Start = t.Start,
                    End = to,
                    MachineStateType = t.MachineStateType,
                    RecordId = t.RecordId,
                    Status = t.Status
                };
            }
            else
            {
                // The row lies within the window or starts inside it with no end, so it is copied
                // unchanged.
                yield return new DowntimeReasonSegment
                {
                    Id = t.Id,
                    ReasonId = t.ReasonId,
                    DowntimeInfoId = t.DowntimeInfoId,
                    WorkCenterId = t.WorkCenterId,
                    Start = t.Start,
                    End = t.End,
                    MachineStateType = t.MachineStateType,
                    RecordId = t.RecordId,
                    Status = t.Status
                };
            }
        }
    }

    /// <summary>
    /// Concatenates each work centre's segments in the order of workCenterIds, then sorts the whole
    /// list once. A duplicated work centre id contributes its segments twice. The fallback-time
    /// lookup always finds its key, because the dictionary was built from the same ids.
    /// </summary>
    private async Task<List<DowntimeReasonSegment>> GetDowntimesAsync(
        IReadOnlyCollection<long> workCenterIds,
        DateTimeOffset from,
        DateTimeOffset to,
        IReadOnlyCollection<DowntimeStatus> downtimeStatuses,
        IReadOnlyCollection<long> downtimeReasonIds,
        Dictionary<long, DateTimeOffset> lastEventTimestampOrNowDic,
        CancellationToken cancellationToken)
    {
        List<DowntimeReasonSegment> result = [];
        foreach (long workCenterId in workCenterIds)
        {
            DateTimeOffset lastEventTimestampOrNow = lastEventTimestampOrNowDic[workCenterId];
            await foreach (DowntimeReasonSegment t in GetDowntimesForWorkCenterAsync(
                               workCenterId, from, to, downtimeStatuses, downtimeReasonIds, lastEventTimestampOrNow, cancellationToken))
            {
                result.Add(t);
            }
        }

        // Calling b.CompareTo(a) reverses CompareTo's ascending order, so sorting is by descending
        // Start, then descending Id.
        result.Sort((a, b) => b.CompareTo(a));
        return result;
    }

    /// <summary>
    /// Clipped copy of a DowntimeReason row that carries the ids of its reason, downtime info,
    /// equipment record and work centre. It orders ascending by Start, then by Id.
    /// </summary>
    private class DowntimeReasonSegment : IComparable<DowntimeReasonSegment>
    {
        public required long Id { get; set; }
        public required long ReasonId { get; set; }
        public required long DowntimeInfoId { get; set; }
        public required long RecordId { get; set; }
        public required MachineStateType MachineStateType { get; set; }
        public required long WorkCenterId { get; set; }
        public required DateTimeOffset Start { get; set; }
        public required DateTimeOffset? End { get; set; }
        public required DowntimeStatus Status { get; set; }

        /// <summary>
        /// Equal Start values fall back to Id, so rows with different ids get a fixed order; only
        /// the same Id and Start compare as equal.
        /// </summary>
        public int CompareTo(DowntimeReasonSegment? other)
        {
            if (other == null)
            {
                // this is greater than other
                return 1;
            }
            if (Start < other.Start)
            {
                return -1;
            }
            if (Start > other.Start)
            {
                return 1;
            }
            if (Id < other.Id)
            {
                return -1;
            }
            if (Id > other.Id)
            {
                return 1;
            }
            return 0;
        }
    }
}
