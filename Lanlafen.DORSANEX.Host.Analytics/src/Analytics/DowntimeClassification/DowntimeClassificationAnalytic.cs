/*
 * Builds downtime classification reports: each available work center's downtime segments get a
 * reason, and their count and total seconds are summed per work center, either per reason or per
 * reason category. GetRecordsAsync streams one work center's segments, optionally limited to shift
 * schedules. When job types are requested, it overlays job segments on the downtimes so that those
 * spans take the system-defined reason for the job type. GetDataByWorkCenterAsync groups and sorts
 * the per-work-center rows, and GetTotal merges those rows across work centers by reason id.
 */
using System.Runtime.CompilerServices;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;
using Lanlafen.DORSANEX.Host.Analytics.Core;
using Lanlafen.DORSANEX.Host.Analytics.Providers.DowntimeReason;
using Lanlafen.DORSANEX.Host.Analytics.Providers.Job;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Analytics.DowntimeClassification;

/// <summary>
/// Depends only on injected services and holds no state of its own, so every call reloads the
/// reference book and the schedules.
/// </summary>
public class DowntimeClassificationAnalytic(
    IDatabaseContext dbContext,
    IEquipmentDataService workCenterService,
    DowntimeReasonRecordProvider downtimeReasonRecordProvider,
    IScheduleAnalyticService scheduleAnalyticService,
    JobTimeSegmentProvider jobTimeSegmentProvider)
    : IDowntimeClassificationAnalytic
{
    /// <summary>
    /// Rows come out ordered by work center name, and within each work center by duration, longest
    /// first. Work centers with no segments add no rows.
    /// </summary>
    public async Task<IReadOnlyList<WorkCenterDowntimeClassificationInfo>> GetDataByWorkCenterAsync(DowntimeClassificationAnalyticFilter filter, CancellationToken cancellationToken)
    {
        // Materialised once because the list is walked again for the schedule query and the
        // grouping loops.
        var workCenters = workCenterService
            .GetAvailableEquipments<EquipmentIdent>(filter.WorkCenterIds, filter.DepartmentIds)
            .OrderBy(x => x.Name)
            .ToArray();

        // Keyed by reason id so every segment's reason can be resolved in constant time. An id
        // missing from this dictionary makes the indexers below throw.
        var referenceBook = await dbContext.Session.Query
            .All<ReferenceBookReasonsOfDowntime>()
            .Select(x=> new DowntimeReasonInfo
            {
                Id = x.Id,
                Color = x.Color,
                Name = x.Name,
                SystemDefinedReasonOfDowntime = x.SystemDefinedReasonOfDowntime,
                Category = x.ReasonCategory,
                Type = new DowntimeReasonTypeInfo
                {
                    Id = x.ReasonType.Id,
                    Name = x.ReasonType.Name,
                    InnerGuid = x.ReasonType.InnerGuid
                }
            })
            .ToDictionaryAsync(x => x.Id, x => x, cancellationToken);

        // First throws if the reference book has no system-defined Innovation, Adjustment or Maintenance
        // reason, so the report fails even when no job types are requested.
        var downtimeReasonByJobType = new Dictionary<StateCoverType, DowntimeReasonInfo>
        {
            { StateCoverType.Innovation, referenceBook.Values.First(x => x.SystemDefinedReasonOfDowntime == Lanlafen.Aldelin.Host.DORSANEX.SystemDefinedReasonOfDowntime.Innovation) },
            { StateCoverType.Adjustment, referenceBook.Values.First(x => x.SystemDefinedReasonOfDowntime == Lanlafen.Aldelin.Host.DORSANEX.SystemDefinedReasonOfDowntime.Adjustment) },
            { StateCoverType.Maintenance, referenceBook.Values.First(x => x.SystemDefinedReasonOfDowntime == Lanlafen.Aldelin.Host.DORSANEX.SystemDefinedReasonOfDowntime.Maintenance) }
        };

        // Stays empty when no shifts are selected, so every schedule lookup yields the default
        // value and the providers get no schedule for any work center.
        IReadOnlyList<WorkCenterScheduleSegments> schedules = [];
        if (!filter.Shifts.IsEmpty())
        {
            var workCenterIds = workCenters.Select(x=> x.Id).ToArray();
            ScheduleFilter scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.From, filter.To, filter.Shifts, filter.PeriodType);
            schedules = await scheduleAnalyticService.GetScheduleSegmentsAsync(workCenterIds, scheduleFilter, cancellationToken);
        }

        // ToDictionary throws if the schedule service returns two entries for the same work
        // center.
        var mapSchedules = schedules.ToDictionary(x => x.WorkCenterId);
        var result = new List<WorkCenterDowntimeClassificationInfo>();
        // In both branches the dictionary is rebuilt per work center, so rows never merge across
        // work centers here; that happens only in GetTotal.
        if (filter.GroupByDowntimeCategory)
        {
            // Группировка по WorkCenter + Категория
            foreach (var workCenter in workCenters)
            {
                // Holds one aggregate row per category for the current work center.
                var records = new Dictionary<DowntimeCategory, WorkCenterDowntimeClassificationInfo>();

                await foreach (var segment in GetRecordsAsync(workCenter.Id, referenceBook, downtimeReasonByJobType, filter, mapSchedules, cancellationToken))
                {
                    var category = segment.DowntimeReason.Category;
                    if (!records.TryGetValue(category, out var info))
                    {
                        // A synthetic reason stands for the category: its id is the category's
                        // numeric value. GetTotal therefore merges category rows by that number.
                        info = new WorkCenterDowntimeClassificationInfo
                        {
                            Reason = new DowntimeReasonInfo
                            {
                                Name = category.GetName(),
                                Id = (long) category,
                                Category = (DowntimeCategory) (int) category
                            },
                            WorkCenterId = workCenter.Id,
                            WorkCenterName = workCenter.Name
                        };
                        records[category] = info;
                    }

                    // Each segment adds 1 to Count and its length in seconds to Duration.
                    Aggregate(info, segment);
                }

                // Appended in this order so that each work center's block is sorted by descending
                // duration.
                foreach (var record in records.Values.OrderByDescending(x => x.Duration))
                    result.Add(record);
            }
        }
        else
        {
            // Группировка по WorkCenter + Downtime Reason
            foreach (var workCenter in workCenters)
            {
                // Holds one aggregate row per reason id for the current work center.
                var records = new Dictionary<long, WorkCenterDowntimeClassificationInfo>();

                await foreach (var segment in GetRecordsAsync(workCenter.Id, referenceBook, downtimeReasonByJobType, filter, mapSchedules, cancellationToken))
                {
                    if (!records.TryGetValue(segment.DowntimeReason.Id, out var info))
                    {
                        // Succeeds because every segment reason comes from the reference book,
                        // either directly or through the job-type map built from its values.
                        var reason = referenceBook[segment.DowntimeReason.Id];
                        info = new WorkCenterDowntimeClassificationInfo
                        {
                            Reason = reason,
                            WorkCenterId = workCenter.Id,
                            WorkCenterName = workCenter.Name
                        };
                        records[segment.DowntimeReason.Id] = info;
                    }

                    Aggregate(info, segment);
                }

                foreach (var record in records.Values.OrderByDescending(x => x.Duration))
                    result.Add(record);
            }
        }

        return result;
    }

    /// <summary>
    /// Runs the full per-work-center computation and keeps only the merged totals.
    /// </summary>
    public async Task<IReadOnlyList<DowntimeClassificationInfo>> GetDataTotalAsync(DowntimeClassificationAnalyticFilter filter, CancellationToken cancellationToken)
    {
        var byWorkCenter = await GetDataByWorkCenterAsync(filter, cancellationToken);
        return GetTotal(byWorkCenter);
    }

    /// <summary>
    /// Computes the per-work-center rows once and derives the totals from that same list, so the
    /// two parts match.
    /// </summary>
    public async Task<DowntimeClassificationAnalyticResult> GetComplexDataAsync(DowntimeClassificationAnalyticFilter filter, CancellationToken cancellationToken)
    {
        var byWorkCenter = await GetDataByWorkCenterAsync(filter, cancellationToken);
        var total = GetTotal(byWorkCenter);

        return new DowntimeClassificationAnalyticResult
        {
            ByWorkCenter = byWorkCenter,
            Total = total
        };
    }

    /// <summary>
    /// The downtime stream stays lazy and is read only as the caller enumerates. Job segments, when
    /// used, are loaded into an array first so the overlay can use them.
    /// </summary>
    private async IAsyncEnumerable<RecordInfo> GetRecordsAsync(
        long workCenterId,
        Dictionary<long, DowntimeReasonInfo> referenceBook,
        Dictionary<StateCoverType, DowntimeReasonInfo> downtimeReasonByJobType,
        DowntimeClassificationAnalyticFilter filter,
        Dictionary<long, WorkCenterScheduleSegments> schedules,
        [EnumeratorCancellation]CancellationToken cancellationToken)
    {
        // When ShowUnclassified is set, an empty status list is passed; otherwise only Finished
        // downtimes are requested.
        var downtimes = downtimeReasonRecordProvider.GetRecordsAsync(
            workCenterId,
            filter.From,
            filter.To,
            schedules.GetValueOrDefault(workCenterId),
            filter.ShowUnclassified ? [] : [DowntimeStatus.Finished],
            filter.StateTypes,
            // No reason filter: the provider reads the list's Count, so it takes an empty list, not null.
            [],
            cancellationToken);
        
        // An empty ShowJobTypes list skips the job query entirely.
        if (filter.ShowJobTypes.Count > 0)
        {
            var jobs = await jobTimeSegmentProvider
                .GetJobTimeSegmentsAsync(workCenterId, filter.From, filter.To, filter.ShowJobTypes, schedules.GetValueOrDefault(workCenterId), cancellationToken)
                .ToArrayAsync(cancellationToken);
            // The overlay callback gets the span it emits, plus the downtime and job covering it,
            // either of which may be null.
            await foreach (var downtime in downtimes.OverlayByAsync(jobs, (downtime, job, start, end) =>
                           {
                               DowntimeReasonInfo downtimeReason;
                               // A job wins over a downtime on the same span. An unmapped
                               // production type throws KeyNotFoundException from the indexer.
                               if (job is not null)
                                   downtimeReason = downtimeReasonByJobType[job.Value.ProductionType.ToStateCoverType()];
                               else if (downtime is not null)
                                   downtimeReason = referenceBook[downtime.Value.DowntimeReasonId];
                               else
                                   throw new InvalidOperationException("Overlay produced segment with neither downtime nor job.");
                               return new RecordInfo(start, end, downtimeReason);
                           }, cancellationToken))
            {
                yield return downtime;
            }
        }
        else
        {
            // Если job-фильтр не задан, то используем только простои.
            await foreach (var downtime in downtimes)
            {
                // Each downtime becomes one segment with its own reference-book reason, kept at
                // its own start and end.
                yield return new RecordInfo
                {
                    Start = downtime.Start,
                    End = downtime.End,
                    DowntimeReason = referenceBook[downtime.DowntimeReasonId]
                };
            }
        }            
    }
    
    /// <summary>
    /// Duration is in seconds. For example, a segment from 10:00 to 10:05 adds 300 and raises Count
    /// by one.
    /// </summary>
    private static void Aggregate(WorkCenterDowntimeClassificationInfo a, RecordInfo segment)
    {
        a.Count++;
        a.Duration += (segment.End - segment.Start).TotalSeconds;
    }

    /// <summary>
    /// Sums the rows that share a reason id across work centers. For example, reason 5 with 300 s
    /// and 2 segments on one machine, plus 120 s and 1 segment on another, gives a single row of
    /// 420 s and 3 segments.
    /// </summary>
    private static IReadOnlyList<DowntimeClassificationInfo> GetTotal(IReadOnlyList<WorkCenterDowntimeClassificationInfo> byWorkCenter)
    {
        var total = new Dictionary<long, DowntimeClassificationInfo>();

        foreach (var workCenter in byWorkCenter)
        {
            // On the first row for an id, a new total is created carrying that row's reason
            // object. Later rows only add to it.
            if (!total.TryGetValue(workCenter.Reason.Id, out var a))
            {
                a = new DowntimeClassificationInfo
                {
                    Reason = workCenter.Reason
                };
            }

            a.Duration += workCenter.Duration;
            a.Count += workCenter.Count;
            total[workCenter.Reason.Id] = a;
        }

        // Totals are ordered by descending duration, like the per-work-center blocks.
        return total.Values.OrderByDescending(x => x.Duration).ToList();
    }
    
    /// <summary>
    /// One classified time span. The overlay may cut a downtime into several of these, each counted
    /// separately by Aggregate.
    /// </summary>
    private record struct RecordInfo(DateTimeOffset Start, DateTimeOffset End, DowntimeReasonInfo DowntimeReason);
}
