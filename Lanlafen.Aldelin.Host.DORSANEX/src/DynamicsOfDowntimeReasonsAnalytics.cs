/*
 * Builds per-period downtime analytics. The filter range is split into detail periods, optionally
 * followed by the same split of the previous range. Each period is crossed with every selected
 * work center, and the equipment service aggregates downtime by period and reason. Periods and
 * aggregated rows are linked only by the hash code of their DateTimeSegment, which
 * SplitFilterIntervalToSegments and GetSegments compute the same way. The rows are then regrouped
 * per period, optionally merged by reason type, and turned into durations and percentage shares
 * using reason metadata from the repository.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Services;
using System.Runtime.CompilerServices;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class DynamicsOfDowntimeReasonsAnalytics(
    IEquipmentDataService equipmentService,
    IDateTimeOffsetProvider timeProvider,
    IReadRepository<DowntimeReasonViewModel> downtimeReasonRepository,
    PeriodService periodService)
{
    /// <summary>
    /// The steps must run in this order: equipment ids and periods are needed to build the
    /// work-center segments, and the aggregated rows must exist before any period can be filled. A
    /// period with no downtime still appears, with an empty Data array.
    /// </summary>
    public async Task<DynamicsOfDowntimeReasonsResultModel> GetDynamicsOfDowntimeReasonsData(DynamicsOfDowntimeReasonsFilter filter, CancellationToken token)
    {
        EquipmentThinModel[] equipment = await GetEquipment(filter, token);
        long[] workCenterIds = equipment
            .Select(w => w.Id)
            .ToArray();
        PeriodDateTimeSegment[] workIntervals = SplitFilterIntervalToSegments(filter);
        // Previous-range periods are passed here too, so downtime for both ranges is aggregated in
        // one service call.
        WorkCenterDateTimeSegment[] allocatedIntervals = GetSegments(workCenterIds, workIntervals.Select(c => c.Segment).ToArray())
            .ToArray();
        // The returned sequence is deferred, so its grouping runs again each time the per-period
        // Where below enumerates it.
        IEnumerable<DynamicsOfDowntimeReasonsInfo> data = await GetDownTimeReasons(filter, allocatedIntervals, token);

        // Every reason is loaded, not only those seen in the data, because both lookups below
        // index by reason id and throw on an unknown id.
        var downtimeReasons = (from x in await downtimeReasonRepository.GetData(st => st)
                select x)
            .ToDictionary(x=>x.Id);

        // This is keyed by reason id rather than type id, so GetSegmentItems can map each row
        // straight to its type. The ToDictionary above throws if the repository returns two
        // reasons with the same id.
        Dictionary<long, DowntimeReasonTypeInfo> downtimeReasonTypes = downtimeReasons
            .ToDictionary(x => x.Key, x => new DowntimeReasonTypeInfo(x.Value.ReasonType.Id, x.Value.ReasonType.Name));
        // Intervals keep the order of workIntervals: all current periods first, then the previous
        // ones. A row joins a period when its ParentSegmentId equals the period's Id, and both
        // come from the same segment's hash code.
        return new DynamicsOfDowntimeReasonsResultModel
        {
            Data = workIntervals.Select(segmentInfo => new DynamicsOfDowntimeReasonsInfoPerInterval
            {
                PeriodDescription = GetPeriodDescription(segmentInfo.Segment.StartDate, segmentInfo.Segment.EndDate, filter.DetailPeriodType),
                IntervalStart = segmentInfo.Segment.StartDate,
                IntervalEnd = segmentInfo.Segment.EndDate,
                PeriodNumber = segmentInfo.PeriodNumber,
                IsPreviousPeriod = segmentInfo.IsPreviousPeriod,
                Data = GetSegmentItems(data.Where(x => x.ParentSegmentId == segmentInfo.Id), filter.GroupByDowntimeReasonType, downtimeReasons, downtimeReasonTypes).ToArray()
            })
            .ToArray(),
        };
    }

    private PeriodDateTimeSegment[] SplitFilterIntervalToSegments(DynamicsOfDowntimeReasonsFilter filter)
    {
        // Id is the segment's hash code, which GetSegments reproduces as ParentSegmentId.
        // PeriodNumber is the position in the split, starting at 0.
        var segments = periodService.SplitPeriod(filter.DateTimeFrom, filter.DateTimeUntil, filter.DetailPeriodType, false)
            .Select((x, idx) => new PeriodDateTimeSegment
            {
                Id = x.GetHashCode(),
                Segment = x,
                IsPreviousPeriod = false,
                PeriodNumber = idx
            });
        var prevPeriod = new List<PeriodDateTimeSegment>();
        // When this flag is off, prevPeriod stays empty and only current periods are returned.
        if (filter.BuildPreviousPeriodData)
        {
            // Without a selected period type the previous range is taken as a custom period.
            var period = periodService.GetPreviousPeriod(filter.DateTimeFrom, filter.DateTimeUntil, filter.FilterPeriodType?.Id ?? FilterPeriodType.CustomPeriod, 0);
            prevPeriod = periodService.SplitPeriod(period.StartDate, period.EndDate, filter.DetailPeriodType, false)
                .Select((x, idx) => new PeriodDateTimeSegment
                {
                    Id = x.GetHashCode(),
                    IsPreviousPeriod = true,
                    Segment = x,
                    PeriodNumber = idx
                }).ToList();
        }
        // Current-range segments come first, then previous-range ones; PeriodNumber restarts at 0
        // in each half, so the same index pairs a detail period with its counterpart in the
        // previous range.
        return [.. segments, .. prevPeriod];
    }

    /// <summary>
    /// Describes one detail period as reported to the caller. Id is the join key to the aggregated
    /// rows.
    /// </summary>
    private readonly record struct PeriodDateTimeSegment(
        int Id,
        bool IsPreviousPeriod,
        DateTimeSegment Segment,
        int PeriodNumber
    );

    /// <summary>
    /// The returned array alone decides which work centers are queried, so an empty result leaves
    /// every period without data.
    /// </summary>
    private async Task<EquipmentThinModel[]> GetEquipment(DynamicsOfDowntimeReasonsFilter filter, CancellationToken token)
    {
        return (await equipmentService
            .GetThinEquipment(token,
                filter: filter.CreateModelFilter(),
                extractMode: ExtractMode.ById))
            .ToArray();
    }

    /// <summary>
    /// The sequence is produced lazily, and the caller materialises it with ToArray before the
    /// aggregation call.
    /// </summary>
    private IEnumerable<WorkCenterDateTimeSegment> GetSegments(
        long[] workCenterIds,
        DateTimeSegment[] allocatedIntervals
    )
    {
        // Yields one entry per work center and detail period, so 3 work centers over 4 periods
        // give 12 entries; with no equipment nothing is queried per segment.
        foreach (long workCenterId in workCenterIds)
        {
            foreach (var segment in allocatedIntervals)
            {
                yield return new WorkCenterDateTimeSegment
                {
                    WorkCenterId = workCenterId,
                    ParentSegmentId = segment.GetHashCode(),
                    Segment = segment,
                    StartDate = segment.StartDate,
                    EndDate = segment.EndDate,
                };
            }
        }
    }

    /// <summary>
    /// Represents one work center within one period. ParentSegmentId ties aggregated rows back to
    /// PeriodDateTimeSegment.Id.
    /// </summary>
    private readonly record struct WorkCenterDateTimeSegment(
        long WorkCenterId,
        int ParentSegmentId,
        DateTimeSegment Segment,
        DateTimeOffset StartDate,
        DateTimeOffset EndDate
    );

    private async Task<IEnumerable<DynamicsOfDowntimeReasonsInfo>> GetDownTimeReasons(DynamicsOfDowntimeReasonsFilter filter, WorkCenterDateTimeSegment[] dateTimeSegments, CancellationToken token)
    {
        // The first selector keys rows by period and reason, the second picks the value to sum,
        // and the third builds the service filter, whose intervals span the filter's whole range,
        // one per equipment id. Rows with the same key are summed again below, so any number of
        // rows per key collapse into one. Duration is read as milliseconds: 5400000 becomes 90
        // minutes.
        var data = await equipmentService.AggregateDowntimeReasons(
            e =>
                new
                {
                    e.ParentSegmentId,
                    e.ReasonId,
                },
            e => e.Duration,
            dateTimeSegments
                .Select(c =>
                    new { c.WorkCenterId, c.ParentSegmentId, c.Segment.StartDate, c.Segment.EndDate })
                .ToArray(),
            f =>
                new()
                {
                    Intervals = filter.EquipmentId.Select(e => new OverlappedInterval<DateTimeOffset, DateTimeOffset?>(e, filter.DateTimeFrom, filter.DateTimeUntil)).ToArray(),
                    UserNavigate = filter.UserNavigate,
                    UseQas = filter.UseQas,
                    UseFluctuations = filter.UseFluctuations,
                    UseBreakdowns = filter.UseBreakdowns,
                    UseNonRegistered = filter.UseNonRegistered,
                    PlanningPeriods = filter.PlanningPeriods,
                    CompletSetDuration = filter.CompletSetDuration,
                    DispatchDateAsStart = filter.DispatchDateAsStart,
                },
            token);

        // precise downtime for each segment
        var resultData = data
            .GroupBy(x => x.Key)
            .Select(x => new
            {
                x.Key,
                Duration = x.Sum(v => v.Duration)
            })
            .Select(x => new DynamicsOfDowntimeReasonsInfo()
            {
                ReasonId = x.Key.ReasonId,
                ParentSegmentId = x.Key.ParentSegmentId,
                Duration = TimeSpan.FromMilliseconds(x.Duration)
            });
        return resultData;
    }

    private readonly record struct DynamicsOfDowntimeReasonsInfo(
        long ReasonId,
        int ParentSegmentId,
        TimeSpan Duration
    );

    /// <summary>
    /// As a record struct it compares both Id and Name, and the type grouping in GetSegmentItems
    /// relies on that equality.
    /// </summary>
    private readonly record struct DowntimeReasonTypeInfo(
        long Id,
        string Name
    );

    /// <summary>
    /// Empty input gives an empty collection, because the total is 0 and neither loop adds an
    /// entry. Both lookups index by reason id and throw KeyNotFoundException on an id they lack.
    /// </summary>
    private IReadOnlyCollection<DynamicsOfDowntimeReasonsData> GetSegmentItems(IEnumerable<DynamicsOfDowntimeReasonsInfo> data, bool groupByType, Dictionary<long, DowntimeReasonViewModel> reasonModels, Dictionary<long, DowntimeReasonTypeInfo> reasonTypeByReason)
    {
        var reasons = new List<DynamicsOfDowntimeReasonsData>();

        // Shares are of the period's own total, so each period's percentages add up to 100.
        // Example: 30 min and 90 min give 25 and 75.
        var totalDuration = data.Sum(x => x.Duration.TotalMilliseconds);
        if (groupByType)
        {
            // Reasons sharing a type merge into one bar named after the type; the bar carries no
            // color or sort order.
            foreach (var groupedGroup in data.GroupBy(x => reasonTypeByReason[x.ReasonId]))
            {
                // Reasons of one type with 20 and 40 minutes give a single bar of 3600000 ms.
                var duration = groupedGroup.Sum(d => d.Duration).TotalMilliseconds;
                reasons.Add(new DynamicsOfDowntimeReasonsData()
                {
                    Reason = new DowntimeReasonChartViewModel
                    {
                        Id = groupedGroup.Key.Id,
                        Name = groupedGroup.Key.Name
                    },
                    Duration = duration,
                    Percent = totalDuration > 0 ? duration / totalDuration * 100 : 0
                });
            }
        }
        else
        {
            // Each entry here is already unique per reason within the period after the grouping in
            // GetDownTimeReasons, so no further grouping is needed.
            foreach (var group in data)
            {
                var reason = reasonModels[group.ReasonId];
                reasons.Add(new DynamicsOfDowntimeReasonsData()
                {
                    Reason = new DowntimeReasonChartViewModel()
                    {
                        Id = reason.Id,
                        Name = reason.Name,
                        Color = reason.Color,
                        SortOrder = reason.SortOrder
                    },
                    Duration = group.Duration.TotalMilliseconds,
                    Percent = totalDuration > 0 ? group.Duration.TotalMilliseconds / totalDuration * 100 : 0
                });
            }
        }

        return [.. reasons];
    }
}
