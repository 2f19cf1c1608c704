/*
 * Builds a per-period summary table of equipment working time, time by state and job type, and
 * produced quantities over a filtered date range. GetData picks the available equipment, splits
 * the range into data periods and assigns each work center's scheduled working intervals to those
 * periods. For hourly and finer detail it intersects one schedule query with the periods; for
 * coarser detail it queries schedules once per period. The intervals are then matched against
 * production records, maintenance and production jobs, and equipment state records, each clipped
 * to the interval and summed per period. Each distinct period segment is sent to the database as
 * an integer index, and whatever allocated time no category accounts for is reported as undefined.
 */
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;
using ProductionType = Lanlafen.DORSANEX.Host.Contracts.ProductionType;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class StateAndProductionAllocationAnalytics
    {
        private readonly PeriodService periodService;
        private readonly IScheduleAnalyticService scheduleAnalyticService;
        private readonly IEquipmentDataService equipmentService;
        private readonly IProductionConfirmDataService productionConfirmDataService;
        /// <summary>
        /// The single source of the current time in GetData: it decides whether the range lies in
        /// the future and is passed down as the end of unfinished jobs and open states.
        /// </summary>
        private readonly IDateTimeOffsetProvider timeProvider;

        public StateAndProductionAllocationAnalytics(PeriodService periodService, IScheduleAnalyticService scheduleAnalyticService, IEquipmentDataService equipmentService, IProductionConfirmDataService productionConfirmDataService, IDateTimeOffsetProvider timeProvider)
        {
            this.periodService = periodService;
            this.scheduleAnalyticService = scheduleAnalyticService;
            this.equipmentService = equipmentService;
            this.productionConfirmDataService = productionConfirmDataService;
            this.timeProvider = timeProvider;
        }

        /// <summary>
        /// Builds the period label. GetPeriodInfo replaces the format string and the function that
        /// picks the representative date for the period type, and that date is then formatted with
        /// the string. The defaults pick the segment start with an empty format. addFunc and
        /// addCount are passed by ref, but their values are not read afterwards.
        /// </summary>
        private string PeriodAsString(CycleAnalizeTimePeriod periodType, DateTimeOffset curBegDate, DateTimeOffset curEndDate)
        {
            var part = "";
            Func<Services.Segments.Segments.PeriodContext, DateTimeOffset> genByFunc = (pv) => pv.StartDate;
            Func<DateTimeOffset, int, DateTimeOffset> addFunc = (start, count) => start;
            var addCount = 1;

            CycleAnalizeDataService.GetPeriodInfo(periodType, ref part, ref genByFunc, ref addFunc, ref addCount);

            var period = genByFunc(new Services.Segments.Segments.PeriodContext(curBegDate, curEndDate));

            return period.ToString(part);
        }

        /// <summary>
        /// Получить участки времени для обслуживаний
        /// </summary>
        /// <param name="now">Время сейчас. Для незавершенных обслуживаний обрезает конец обслуживания до текущего времени</param>
        private IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> GetMaintenanceSegments(IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> segments, DateTimeOffset now)
        {
            // All maintenance jobs are candidates; GetSegments narrows them to the given equipment
            // and intervals.
            var jobs = Query.All<MaintenanceJob>();
            return GetSegments(jobs, segments, now);
        }

        /// <summary>
        /// Получить участки времени для производств
        /// </summary>
        /// <param name="now">Время сейчас. Для незавершенных производств обрезает конец производства до текущего времени</param>
        private IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> GetProductionSegments(IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> segments, ProductionType productionType, DateTimeOffset now)
        {
            // Only jobs of the requested production type take part, so improvement and adjustment
            // time are fetched by separate calls.
            var jobs = Query.All<ProductionJob>().Where(x => x.ProductionType == productionType);

            return GetSegments(jobs, segments, now);
        }

        /// <summary>
        /// Получить участки времени для работ. Для незавершенных работ обрезает конец до текущего времени
        /// </summary>
        /// <param name="now">Время сейчас.</param>
        private IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> GetSegments(IQueryable<Job> query, IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> segments, DateTimeOffset now)
        {
            
            // The intervals are flattened and fixed with ToArray before Query.Store, so the join
            // below uses them as they are at this moment, after any exclusions already applied.
            var dbSegments = Query.Store(
                    segments
                        .Select(x => new
                        {
                            x.EquipmentId,
                            x.FullSegmentId,
                            StartDate = x.Segment.StartDate,
                            EndDate = x.Segment.EndDate
                        })
                        .ToArray()
                );

            // Each job is paired with every interval of its equipment, and a job without ActualEnd
            // ends at now. Pairs that do not overlap are dropped and the rest are clipped to the
            // interval. Example: a job running 09:30 to open, with now at 10:20 and interval
            // 09:00–10:00, gives 09:30–10:00. A job without ActualStart starts at the interval
            // start.
            return query
                .Join(dbSegments, x => x.Equipment.Id, x => x.EquipmentId, (maintenance, segment) => new
                {
                    EquipmentId = maintenance.Equipment.Id,
                    segment.FullSegmentId,
                    StartTime = maintenance.ActualStart,
                    EndTime = maintenance.ActualEnd.HasValue ? maintenance.ActualEnd.Value : now,
                    segment.StartDate,
                    segment.EndDate
                })
                .Where(x => !(x.StartTime >= x.EndDate || x.EndTime <= x.StartDate))
                .Select(x => new 
                {
                    Start = !x.StartTime.HasValue || x.StartTime <= x.StartDate ? x.StartDate : x.StartTime.Value,
                    End = x.EndTime >= x.EndDate ? x.EndDate : x.EndTime,
                    x.EquipmentId,
                    x.FullSegmentId
                })
                .AsEnumerable()
                .Select(x => (x.EquipmentId, x.FullSegmentId, new DateTimeSegment(x.Start, x.End)));
        }

        /// <summary>
        /// Получить информацию о состояниях оборудования
        /// </summary>
        /// <param name="now">Время сейчас.</param>
        private IEnumerable<(int FullSegmentId, MachineStateType Status, TimeSpan Duration)> GetGroupedStates(IEnumerable<(long EquipmentId, int FullSegmentId, DateTimeSegment Segment)> segments, DateTimeOffset now)
        {
            // Flattened into an array because it is used twice: for the earliest start below and
            // for Query.Store.
            var dbSegments = segments
                .Select(x => new
                {
                    x.EquipmentId,
                    x.FullSegmentId,
                    StartDate = x.Segment.StartDate,
                    EndDate = x.Segment.EndDate
                })
                .ToArray();

            // The earliest interval start, or DateTimeOffset.MaxValue when there are no intervals.
            var minSegmentStartDate = dbSegments.Any() ? dbSegments.Min(x => x.StartDate) : DateTimeOffset.MaxValue;

            //первичный отбор записей, начавшихся до минимального времени сегмента, у которых интервал актуален.
            var minStartDate = Query.All<EquipmentStateRecord>()
                .Where(x => x.StartDate <= minSegmentStartDate && (x.EndDate >= minSegmentStartDate)) 
                .OrderBy(x => x.StartDate)
                .Select(x => new {StartDate = x.StartDate})
                .FirstOrDefault()?.StartDate ?? minSegmentStartDate;

            // Raises the command timeout to 60 for the queries below. The using declaration
            // restores it when the method returns, by which time both state queries have been
            // materialized with ToArray.
            using var oldTimeout = Session.Current.OverrideCommandTimeout(60);

            // Stored once and shared by both state queries.
            var storedSegments = Query.Store(dbSegments);

            // Joins state records with their equipment's intervals and clips each to the interval.
            // A record must overlap the interval and must not start before minStartDate, the start
            // of the earliest record that spans the earliest interval start. Durations are summed
            // in milliseconds per interval index and state type. Example: a state from 07:50 to
            // 08:20 in interval 08:00–09:00 contributes 20 minutes.
            var combinedStates = Query.All<EquipmentStateRecord>()
                .Join(storedSegments, x => x.Equipment.Id, x => x.EquipmentId, (data, segment) => new
                {
                    FullSegmentId = segment.FullSegmentId,
                    Type = data.Type,
                    StateStartDate = data.StartDate,
                    StateEndDate = data.EndDate.Value,
                    SegmentStartDate = segment.StartDate,
                    SegmentEndDate = segment.EndDate,
                    StartTime = data.StartDate < segment.StartDate ? segment.StartDate : data.StartDate,
                    EndTime = data.EndDate > segment.EndDate ? segment.EndDate : data.EndDate.Value,
                })
                .Where(x => x.StateStartDate < x.SegmentEndDate && x.StateStartDate >= minStartDate && x.StateEndDate > x.SegmentStartDate) // окончательный отбор
                .GroupBy(x => new
                {
                    x.FullSegmentId,
                    x.Type
                }, x => (x.EndTime - x.StartTime).TotalMilliseconds)
                .Select(x => new
                {
                    Key = x.Key,
                    Duration = x.Sum()
                })
                .ToArray();

            // For an open state the end is taken as the segment end or now, whichever is earlier.
            // A segment that reaches into the future is therefore filled up to now.
            var currentStates = Query.All<EquipmentStateRecord>()
                .Where(x => x.EndDate == null)
                .Join(storedSegments, x => x.Equipment.Id, x => x.EquipmentId, (data, segment) => new
                {
                    FullSegmentId = segment.FullSegmentId,
                    Type = data.Type,
                    StateStartDate = data.StartDate,
                    StateEndDate = now, //текущее время
                    SegmentStartDate = segment.StartDate,
                    SegmentEndDate = segment.EndDate,
                    StartTime = data.StartDate < segment.StartDate ? segment.StartDate : data.StartDate,
                    EndTime = segment.EndDate > now ? now : segment.EndDate
                })
                .Where(x => x.StateStartDate < x.SegmentEndDate && x.StateEndDate > x.SegmentStartDate)
                .GroupBy(x => new
                {
                    x.FullSegmentId,
                    x.Type
                }, x => (x.EndTime - x.StartTime).TotalMilliseconds)
                .Select(x => new
                {
                    Key = x.Key,
                    Duration = x.Sum()
                })
                .ToArray();

            // Merges both partial sums, so a type with closed and open records in one interval
            // yields a single duration. The int key is the interval index that GetData maps back
            // to its period segment.
            return combinedStates.Concat(currentStates).
                GroupBy(x => x.Key).
                Select(x => new {
                    x.Key,
                    Sum = x.Sum(v => v.Duration)
                }).
                Select(x => (x.Key.FullSegmentId, x.Key.Type, TimeSpan.FromMilliseconds(x.Sum)));
        }

        /// <summary>
        /// Returns each work center's schedule intervals per data period, querying schedules once
        /// per period. Every work center gets an entry even when it has no schedules. A schedule
        /// whose WorkCenterId is not in workCenterIds throws KeyNotFoundException. Periods with
        /// identical segments share a key, so the later one overwrites the earlier.
        /// </summary>
        [SuppressMessage("Style", "IDE0039:Использовать локальную функцию", Justification = "<Ожидание>")]
        private Dictionary<long, Dictionary<DateTimeSegment, DateTimeSegments>> GetSegmentsAllocateByIntervals(PeriodSegment[] periodSegments, long[] workCenterIds, ShiftsFilter shiftsFilter, FilterPeriod? filterPeriod, CancellationToken cancellationToken)
        {
            var result = workCenterIds.ToDictionary(x => x, x => new Dictionary<DateTimeSegment, DateTimeSegments>());

            foreach (var periodSegment in periodSegments)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(periodSegment.Segment.StartDate, periodSegment.Segment.EndDate, shiftsFilter, filterPeriod?.Id);
                var schedules = scheduleAnalyticService.GetScheduleSegments(workCenterIds, scheduleFilter);

                foreach (var schedule in schedules)
                {
                    result[schedule.WorkCenterId][periodSegment.Segment] = new DateTimeSegments(
                        schedule.ScheduleSegments.Select(x => new DateTimeSegment(x.Start, x.End))
                    );
                }
            }

            return result;
        }

        /// <summary>
        /// Returns one SummaryTableInfo per data period, in the order periodService returns them.
        /// The list is empty when the range starts after now, no equipment is available, no periods
        /// are produced or no working time is allocated. Durations are reported in seconds.
        /// </summary>
        public List<SummaryTableInfo> GetData(SummaryTableFilter filter, CancellationToken cancellationToken = default)
        {
            var result = new List<SummaryTableInfo>();

            var now = timeProvider.Now;
            if (now < filter.DateTimeOffsetFrom)
            {
                // Будущий период ничего не рассчитывается
                return result;
            }

            cancellationToken.ThrowIfCancellationRequested();
            // Equipment is limited by the selected item ids and departments. releaseTypes keeps
            // each one's release counting type for the production query, and ToDictionary requires
            // distinct ids.
            var equipments = equipmentService.GetAvailableEquipments<EquipmentReleaseSettingseModel>(filter.ItemIds?.ToArray(), filter.Departments?.ToArray()).ToArray();
            var workCenterIds = equipments.Select(eq => eq.Id).ToArray();
            var releaseTypes = equipments.ToDictionary(x => x.Id, x => x.ReleaseCountingType);

            if (workCenterIds.Length == 0)
            {
                return result;
            }

            PeriodSegment[] dataPeriods;
            Dictionary<long, Dictionary<DateTimeSegment, DateTimeSegments>> equipmentPeriods;
            // For hourly and finer detail, one schedule query covers the whole range and its
            // intervals are split among the periods by intersection, instead of one schedule query
            // per period as in the else branch.
            if (filter.DetailPeriodType == CycleAnalizeTimePeriod.Hour || filter.DetailPeriodType == CycleAnalizeTimePeriod.Minute || filter.DetailPeriodType == CycleAnalizeTimePeriod.FifteenMinutes || filter.DetailPeriodType == CycleAnalizeTimePeriod.FiveMinutes)
            {
                // оптимизированный ход при построении почасовых данных

                var scheduleFilter = scheduleAnalyticService.CreateScheduleFilter(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, filter.Shifts, filter.PeriodType?.Id);
                var workingSchedules = scheduleAnalyticService.GetScheduleSegments(workCenterIds, scheduleFilter);

                // ќпределение конечной границы рабочих смен
                var workingEnd = workingSchedules
                    .Where(x => x.Period != null)
                    .Select(x => x.Period.End)
                    .MaxOrDefault(filter.DateTimeOffsetUntil);

                // The periods are extended to the latest schedule period end when that is later
                // than the filter end, so a shift running past the end is still split into
                // periods. Example: a filter end of 18:00 and a shift ending at 20:00 give periods
                // up to 20:00.
                var currentEnd = workingEnd > filter.DateTimeOffsetUntil ? workingEnd : filter.DateTimeOffsetUntil;
                dataPeriods = periodService.GetDataPeriods(
                    filter.DateTimeOffsetFrom,
                    currentEnd, 
                    filter.DetailPeriodType, 
                    filter.BuildPrevPeriodData,
                    filter.PeriodType?.Id
                );

                if (dataPeriods.Length == 0)
                {
                    return result;
                }

                // Each period carries its PeriodSegment as context so the intersection results can
                // be grouped back to it. The sequence is deferred and is re-evaluated for each
                // work center.
                var dataPeriodsContext = dataPeriods.Select(x =>
                    new Services.Segments.Segments.PeriodContext(x.Segment.StartDate, x.Segment.EndDate,
                        new KeyContext(nameof(PeriodSegment), x))
                );

                equipmentPeriods = workCenterIds.ToDictionary(x => x, x => new Dictionary<DateTimeSegment, DateTimeSegments>());

                foreach (var scheduleSegments in workingSchedules)
                {
                    var scheduleVal = scheduleSegments.ScheduleSegments.Select(x =>
                        new Services.Segments.Segments.PeriodContext(x.Start, x.End,
                            new KeyContext(nameof(ScheduleSegment), x))
                    );

                    // Intersection yields the overlapping parts, grouped by the period they came
                    // from. Example: hourly period 08:00–09:00 and schedule 08:30–12:00 give
                    // 08:30–09:00 under the 08:00 period. An open end is replaced by the filter
                    // end.
                    var val = dataPeriodsContext.Intersection(scheduleVal)
                        .GroupBy(x => x.GetContext(nameof(PeriodSegment)))
                        .ToDictionary(x => (x.Key.Context as PeriodSegment).Segment,
                            x => new DateTimeSegments(x.Select(x =>
                                new DateTimeSegment(x.StartDate, x.EndDate ?? filter.DateTimeOffsetUntil))));

                    // The map is assigned, not merged: a later schedule entry for the same work
                    // center replaces the earlier one, and work centers without schedules keep an
                    // empty map.
                    equipmentPeriods[scheduleSegments.WorkCenterId] = val;
                }
            }
            else
            {
                dataPeriods = periodService.GetDataPeriods(filter.DateTimeOffsetFrom, filter.DateTimeOffsetUntil, filter.DetailPeriodType, filter.BuildPrevPeriodData, filter.PeriodType?.Id);
                if (dataPeriods.Length == 0)
                {
                    return result;
                }

                cancellationToken.ThrowIfCancellationRequested();

                equipmentPeriods = GetSegmentsAllocateByIntervals(dataPeriods, workCenterIds, filter.Shifts, filter.PeriodType, cancellationToken);
            }

            // Stops when no work center has any working interval in any period.
            if (!equipmentPeriods.SelectMany(c => c.Value).SelectMany(c => c.Value).Any())
            {
                return result;
            }

            // Working time per period segment, with one entry per equipment whose overlapping
            // intervals are merged before summing. ToLookup runs immediately, so these totals are
            // taken before the exclusions below run.
            var allocatedPeriods = equipmentPeriods
                .SelectMany(x => x.Value)
                .ToLookup(x => x.Key, x => x.Value.GetUnionRanges().Sum(v => v.Duration));

            // Distinct segments are numbered because the database queries carry an int
            // FullSegmentId. dataPeriodsByKey and dataPeriodsByValue convert between index and
            // segment, and periods with the same segment share one index.
            var dataPeriodsGrouped = dataPeriods
                .Select(x => x.Segment)
                .Distinct()
                .Select((x, idx) => new {idx, Segment = x}).ToArray();

            var dataPeriodsByKey = dataPeriodsGrouped.ToDictionary(x => x.idx, x => x.Segment);
            var dataPeriodsByValue = dataPeriodsGrouped.ToDictionary(x => x.Segment, x => x.idx);

            // Deferred: each enumeration reads equipmentPeriods as it is at that time. The job
            // queries and the state query below therefore read the interval objects after every
            // Exclude call made before them.
            var segmentQuery = equipmentPeriods.SelectMany(x => x.Value.Select(c => (EquipmentId: x.Key, DataPeriod: c)))
                .SelectMany(x => x.DataPeriod.Value.Select(v => (x.EquipmentId, DataPeriod: dataPeriodsByValue[x.DataPeriod.Key], Segment: v)));

            cancellationToken.ThrowIfCancellationRequested();

            // Results carry the period index as Item1 and accepted, rejected and unknown counts as
            // Item2 to Item4, which are summed per row below.
            var productions = GetProductionSegments(filter.ShowRelease, filter.RecordIds, segmentQuery.Select(x => (x.EquipmentId, releaseTypes[x.EquipmentId], x.DataPeriod, x.Segment)))
                .ToArray()
                .ToLookup(x => dataPeriodsByKey[x.Item1]);

            // Empty lookups, so a job type that is not selected adds zero to every row.
            var androids = new DateTimeSegment[0]
                .ToLookup(x => x, x => TimeSpan.Zero);

            var producers = new DateTimeSegment[0]
                .ToLookup(x => x, x => TimeSpan.Zero);

            var improvements = new DateTimeSegment[0]
                .ToLookup(x => x, x => TimeSpan.Zero);

            if (filter.ShowJobTypes != null && filter.ShowJobTypes.Any())
            {
                // Types are handled in the order the helper returns. After each one, its job
                // intervals are passed to Exclude on the shared interval objects before the next
                // type and the state query read them.
                var prioritized = StateCoverTypeHelper.GetPrioritizedStateCoverTypes(filter.ShowJobTypes);

                foreach (var stateType in prioritized)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // Keyed by equipment and period segment, matching the nesting of
                    // equipmentPeriods so each allocated interval set finds its own jobs.
                    ILookup<(long EquipmentId,  DateTimeSegment), DateTimeSegment> lookup;

                    switch (stateType)
                    {
                        case StateCoverType.Maintenance:
                            {
                                // Maintenance intervals feed both the exclusion lookup and the
                                // per-period durations reported as Maintenance.
                                var maintenanceSegments = GetMaintenanceSegments(segmentQuery, now).ToArray();
                                lookup = maintenanceSegments
                                    .ToLookup(x => (x.EquipmentId, dataPeriodsByKey[x.FullSegmentId]), x => x.Segment);

                                androids = maintenanceSegments
                                    .ToLookup(x => dataPeriodsByKey[x.FullSegmentId], x => x.Segment.Duration);
                                break;
                            }
                        case StateCoverType.Innovation:
                            {
                                // Improvement jobs feed the exclusion and the Innovation column.
                                var productionSegments = GetProductionSegments(segmentQuery, ProductionType.Improvement, now).ToArray();
                                lookup = productionSegments
                                    .ToLookup(x => (x.EquipmentId, dataPeriodsByKey[x.FullSegmentId]), x => x.Segment);

                                improvements = productionSegments
                                    .ToLookup(x => dataPeriodsByKey[x.FullSegmentId], x => x.Segment.Duration);
                                break;
                            }
                        case StateCoverType.Adjustment:
                            {
                                // Adjustment jobs feed the exclusion, and their durations are
                                // later added to the Experiment state time in the Adjustment
                                // column.
                                var productionSegments = GetProductionSegments(segmentQuery, ProductionType.Adjustment, now).ToArray();
                                lookup = productionSegments
                                    .ToLookup(x => (x.EquipmentId, dataPeriodsByKey[x.FullSegmentId]), x => x.Segment);

                                producers = productionSegments
                                    .ToLookup(x => dataPeriodsByKey[x.FullSegmentId], x => x.Segment.Duration);
                                break;
                            }
                        default:
                            // Other cover types are skipped without any exclusion.
                            continue;
                    }

                    foreach (var equipmentPeriod in equipmentPeriods)
                    {
                        foreach (var allocatedSegments in equipmentPeriod.Value)
                        {
                            // A pair with no jobs gets an empty sequence from the lookup, so
                            // nothing is removed.
                            allocatedSegments.Value.Exclude(lookup[(equipmentPeriod.Key, allocatedSegments.Key)]);
                        }
                    }
                }
            }

            cancellationToken.ThrowIfCancellationRequested();

            // State durations are keyed by period segment and state type; a missing key sums to
            // zero.
            var states = GetGroupedStates(segmentQuery, now)
                .Select(x => new
                {
                    DataPeriod = dataPeriodsByKey[x.Item1],
                    Status = x.Item2,
                    Duration = x.Item3
                })
                .ToLookup(x => (x.DataPeriod, x.Status), x => x.Duration);

            // One row per data period, including previous-period ones; periods sharing a segment
            // get the same figures.
            foreach (var dataPeriod in dataPeriods)
            {
                var info = dataPeriod.Segment;

                // SwitchedOff comes from the PSU state, SwitchedOn from Stop, EmergencyStop from
                // Trouble, and Adjustment adds adjustment-job time to the Experiment state.
                var tableInfo = new SummaryTableInfo()
                {
                    StartPeriodDate = info.StartDate,
                    EndPeriodDate = info.EndDate,
                    IsPreviousPeriod = dataPeriod.IsPreviousPeriod,
                    PeriodNumber = dataPeriod.PeriodNumber,
                    GroupPeriod = PeriodAsString(filter.DetailPeriodType, info.StartDate, info.EndDate),
                    AcceptedQuantity = productions[info].Sum(x => x.Item2),
                    RejectedQuantity = productions[info].Sum(x => x.Item3),
                    UnknownQuantity = productions[info].Sum(x => x.Item4),
                    Production = states[(info, MachineStateType.Production)].Sum().TotalSeconds,
                    Adjustment = states[(info, MachineStateType.Experiment)].Sum().TotalSeconds + producers[info].Sum().TotalSeconds,
                    EmergencyStop = states[(info, MachineStateType.Trouble)].Sum().TotalSeconds,
                    SwitchedOff = states[(info, MachineStateType.PSU)].Sum().TotalSeconds,
                    SwitchedOn = states[(info, MachineStateType.Stop)].Sum().TotalSeconds,
                    Maintenance = androids[info].Sum().TotalSeconds,
                    Innovation = improvements[info].Sum().TotalSeconds
                };

                result.Add(tableInfo);

                double alreadyRecorded = tableInfo.Production + tableInfo.Adjustment + tableInfo.EmergencyStop + tableInfo.SwitchedOff + tableInfo.SwitchedOn + tableInfo.Maintenance + tableInfo.Innovation;
                // Example: 3600 s allocated and 3000 s recorded give 600 s undefined.
                double undefined = allocatedPeriods[info].Sum().TotalSeconds - alreadyRecorded;

                // Differences below 0.0001 s are reported as 0. This includes negative results,
                // which occur when recorded time exceeds allocated time.
                tableInfo.Undefined = undefined < 0.0001 ? 0 : undefined;
            }

            return result;
        }
    }
}
