/*
 * Builds a per-equipment, per-shift assessment of production time, downtime grouped by configured
 * reasons, and maintenance jobs over a period. GetData selects the available equipment and loads
 * their schedule segments. It then calls GetMaintenanceRecords and passes that result into
 * GetStateRecords, so maintenance periods can be taken into account in the state periods. For each
 * equipment it creates one AssessmentByShift per shift id, which FillRefillInfo and FillStateInfo
 * fill by intersecting the schedule segments with those periods. Segments without a shift id share
 * the NonWorkingShiftNameId key throughout, and open-ended periods are closed at the requested end
 * date.
 */
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.Analytics.Dto;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

public class DowntimeReasonsAssesmentService
{
    /// <summary>
    /// Source of the equipment list, filtered by the requested work center and department ids.
    /// </summary>
    private readonly IEquipmentDataService workCenterDataService;
    /// <summary>
    /// Supplies the running maintenance jobs read by GetMaintenanceRecords.
    /// </summary>
    private readonly IJobService jobService;
    /// <summary>
    /// Supplies each work center's schedule segments and the name shown for time between shifts.
    /// </summary>
    private readonly IScheduleAnalyticService scheduleAnalyticService;

    public DowntimeReasonsAssesmentService(
        IEquipmentDataService workCenterDataService,
        IJobService jobService,
        IScheduleAnalyticService scheduleAnalyticService)
    {
        this.workCenterDataService = workCenterDataService;
        this.jobService = jobService;
        this.scheduleAnalyticService = scheduleAnalyticService;
    }

    /// <summary>
    /// Dictionary key for schedule segments and periods whose ShiftNameId is null. GetData,
    /// FillRefillInfo and FillStateInfo all map null to it, so non-working time is grouped under
    /// one entry.
    /// </summary>
    private const long NonWorkingShiftNameId = -1;

    /// <summary>
    /// Sets MachineRefills on each shift whose key appears among the intersected maintenance
    /// periods. Shifts with no such periods keep their existing value.
    /// </summary>
    private static void FillRefillInfo(
        PeriodContext[] machineRefills,
        IEnumerable<ScheduleShiftPeriodContext> shiftPeriodContexts,
        Dictionary<long, AssessmentByShift> assesmentByShifts,
        DateTimeOffset alternateEndDate)
    {
        // Each intersected period is grouped by the ShiftNameId it carries, with null folded into
        // NonWorkingShiftNameId to match the keys of assesmentByShifts.
        var periodsByShift = shiftPeriodContexts
            .Intersection(machineRefills)
            .Select(x => new { shiftId = x.GetSafe<long?>("ShiftNameId"), period = x })
            .GroupBy(x => x.shiftId)
            .ToDictionary(x => x.Key ?? NonWorkingShiftNameId, x => x.Select(ss => ss.period).ToArray());
        
        foreach (var (shiftNameId, assessmentByShift) in assesmentByShifts)
        {
            if (periodsByShift.TryGetValue(shiftNameId, out var periods))
            {
                // Periods without a refill context, such as the context-free whole-window period,
                // are dropped by the null check. An open end is closed at alternateEndDate, so a
                // job still running when the window ends at 18:00 gets End 18:00.
                assessmentByShift.MachineRefills =
                    periods
                       .Select(x => new { period = x, refill = x.GetSafe<MachineRefillOrderInfo>("refill") })
                       .Where(x => x.refill != null)
                       .Select(
                            x => new MachineRefillOrderInfo
                                {
                                    JobId = x.refill!.JobId,
                                    JobName = x.refill!.JobName,
                                    Start = x.period.StartDate,
                                    End = x.period.EndDate ?? alternateEndDate,
                                    Duration = x.period.GetDuration(alternateEndDate)
                                })
                       .ToArray();
            }
        }
    }

    /// <summary>
    /// For every shift that overlaps a state period, adds one ReasonDurationData per configured
    /// reason id in each of the three groups. It also sets the production, downtime and
    /// remaining-downtime durations.
    /// </summary>
    private void FillStateInfo(
        PeriodContext[] stateRecords,
        IEnumerable<ScheduleShiftPeriodContext> shiftPeriodContexts,
        Dictionary<long, AssessmentByShift> assesmentByShifts,
        DowntimeReasonsAssesmentOptions options,
        DateTimeOffset alternateEnd)
    {
        // Reason names are read on every call, so through GetData this query runs once per
        // equipment.
        var reasonTable = Query
           .All<ReferenceBookReasonsOfDowntime>()
           .ToDictionary(x => x.Id, x => x.Name);

        var periodsByShift = shiftPeriodContexts
                .Intersection(stateRecords)
                .Select(x => new { shiftId = x.GetSafe<long?>("ShiftNameId") ?? NonWorkingShiftNameId, period = x })
                .GroupBy(x => x.shiftId)
                .ToDictionary(x => x.Key, x => x.Select(ss => ss.period).ToArray());

        // Indexing assesmentByShifts assumes each shift id produced by the intersection also came
        // from the schedule segments used to build that dictionary. An unknown id throws
        // KeyNotFoundException.
        foreach (var assComponent in periodsByShift.Keys)
        {
            var assesmentByShift = assesmentByShifts[assComponent];
            
            // Periods without a stateRecord context are dropped here, so the context-free
            // whole-window period adds no duration.
            var data = periodsByShift[assComponent]
                .Select(x => new { duration = x.GetDuration(alternateEnd), reason = x.GetSafe<StateReasonInfo?>("stateRecord")})
                .Where(x => x?.reason != null)
                .ToArray();

            // Only periods with a downtime reason id count as downtime. A record with no linked
            // reason has a null id and falls outside this array.
            var reasonDurations = data
               .Where(x => x!.reason!.DowntimeReasonId.HasValue)
               .Select(x => new ReasonDuration
                       {
                           ReasonId = x!.reason!.DowntimeReasonId!.Value,
                           Duration = x.duration
                       })
               .ToArray();

            // Every configured id gets an entry even when no period matches it, so each shift has
            // the same list of reasons. An id listed twice appears twice.
            foreach (var rrId in options.TechnologicalReasons)
            {
                assesmentByShift.TechnologicalDowntimes.Reasons.Add(GetReasonItem(reasonDurations, rrId, reasonTable));
            }

            foreach (var rrId in options.EmergencyReasons)
            {
                assesmentByShift.EmergencyDowntimes.Reasons.Add(GetReasonItem(reasonDurations, rrId, reasonTable));
            }

            foreach (var rrId in options.OrderReasons)
            {
                assesmentByShift.OrderDowntimes.Reasons.Add(GetReasonItem(reasonDurations, rrId, reasonTable));
            }

            // Production time is decided by the state type alone, whether or not a reason is
            // linked.
            assesmentByShift.ProductionDuration = data
               .Where(x => x!.reason!.State == MachineStateType.Production)
               .Select(x => x.duration)
               .Sum();

            assesmentByShift.DowntimeDuration = reasonDurations.Select(x => x.Duration).Sum();

            // Downtime not covered by the three configured groups. For example, 5 h of downtime
            // with group totals of 2 h, 1 h and 0 h leaves 2 h. A reason id present in more than
            // one group is subtracted once per group.
            assesmentByShift.AnotherDowntimesDuration =
                assesmentByShift.DowntimeDuration -
                assesmentByShift.TechnologicalDowntimes.TotalDuration -
                assesmentByShift.EmergencyDowntimes.TotalDuration -
                assesmentByShift.OrderDowntimes.TotalDuration;
        }
    }
        
    
    /// <summary>
    /// Returns the running maintenance jobs per work center as periods bounded by the window, each
    /// carrying a refill context and sorted by start date.
    /// </summary>
    internal Dictionary<long, PeriodContext[]> GetMaintenanceRecords(
        long[] workCenterIds, DateTimeOffset start, DateTimeOffset end)
    {
        // StartTime.Max(start) and EndTime.Min(end) bound each job to the requested window before
        // it is wrapped in a period.
        var machineRefillSegments = jobService
           .GetRunningMaintenancePeriods(workCenterIds, start, end)
           .Select(
                x => new
                    {
                        workCenterId = x.EquipmentId,
                        refill = new MachineRefillOrderInfo
                            {
                                JobId = x.Id,
                                JobName = x.Cause!,
                                Start = x.StartTime.Max(start),
                                End = x.EndTime.Min(end),
                            }
                    })
           .Select(
                x => new
                    {
                        x.workCenterId,
                        context = new PeriodContext(
                            x.refill.Start,
                            x.refill.End,
                            new KeyContext<MachineRefillOrderInfo>("refill", x.refill))
                    })
           .GroupBy(x => x.workCenterId)
           .ToDictionary(
                x => x.Key,
                x => x.Select(ss => ss.context).OrderBy(ss => ss.StartDate).ToArray());

        // AppendAbsent is given every requested id together with one context-free period covering
        // the whole window. GetData and GetStateRecords later index this dictionary by each work
        // center id.
        machineRefillSegments
            .AppendAbsent(workCenterIds, new[] { new PeriodContext(start, end) });
        
        return machineRefillSegments;
    }
        
        
    
    /// <summary>
    /// Returns, per work center, the production and downtime periods within the window, one per
    /// record and linked reason. Maintenance periods from machineRefills are passed to
    /// Substraction.
    /// </summary>
    internal Dictionary<long, PeriodContext[]> GetStateRecords(
        long[] workCenterIds,
        DateTimeOffset start,
        DateTimeOffset end,
        Dictionary<long, PeriodContext[]> machineRefills)
    {
        // A copy is taken so that AppendAbsent below does not add entries to the caller's
        // dictionary.
        var refillPeriods = new Dictionary<long, PeriodContext[]>(machineRefills);
        refillPeriods.AppendAbsent(workCenterIds, new[] { new PeriodContext(start, end) });

        
        // Overlap test against the window. A record with a null EndDate is still open, and it
        // overlaps if it started before end.
        var stateRecords = Query
           .All<EquipmentStateRecord>()
           .Where(x => workCenterIds.Contains(x.Equipment.Id))
           .Where(x => x.Type == MachineStateType.Production ||
                       DowntimeReasonService.GetStatesWithDowntime().Contains(x.Type))
           .Where(x => x.StartDate < end && (x.EndDate == null || x.EndDate > start));

        var downtimeInfos = Query.All<DowntimeInfo>();

        // Left joins keep state records that have no DowntimeInfo or no DowntimeReason. Such rows
        // fall back to the record's own dates and get a null DowntimeReasonId.
        var joined = stateRecords
                .LeftJoin(
                    downtimeInfos,
                    x => x,
                    d => d.Record,
                    (r, d) => new { record = r, downtimeInfo = d.Id }
                );

        var reasons = Query.All<DowntimeReason>();

        // A record with several reasons yields one row per reason, each using the reason's own
        // interval, and a missing end falls back to the window end. Filtering up to AsEnumerable
        // runs in the query; grouping, ordering and period building run in memory. Only periods
        // carrying a refill context are passed to Substraction, so the whole-window placeholder is
        // excluded.
        var periodsByWorkCenter = joined
           .LeftJoin(
                reasons,
                x => x.downtimeInfo,
                r => r.DowntimeInfo.Id,
                (x, r) => new
                    StateReasonInfo
                    {
                        RecordId = x.record.Id,
                        WorkCenterId = x.record.Equipment.Id,
                        State = x.record.Type,
                        RecordStart = x.record.StartDate,
                        RecordEnd = x.record.EndDate,
                        ReasonStart = r != null ? r.StartDate : x.record.StartDate,
                        ReasonEnd = (r != null ? r.EndDate : x.record.EndDate) ?? end,
                        DowntimeReasonId = (long?)r.Reason.Id
                    }
            )
           .Where(x => x.ReasonStart < end && (x.ReasonEnd == null || x.ReasonEnd > start))
           .AsEnumerable()
           .GroupBy(x => x.WorkCenterId)
           .Select(
                x => new
                    {
                        workCenterId = x.Key,
                        periods = x.OrderBy(ss => ss.RecordStart)
                           .ThenBy(ss => ss.ReasonStart)
                           .Select(
                                ss => new PeriodContext(
                                    ss.ReasonStart.Max(start),
                                    ss.ReasonEnd!.Value.Min(end),
                                    new KeyContext<StateReasonInfo>("stateRecord", ss)
                                ))
                           .Substraction(refillPeriods[x.Key].Where(rf => rf.HasContext("refill")), start, end)
                           .ToArray()
                    })
           .ToDictionary(x => x.workCenterId, x => x.periods);

        // Gives work centers without any state row the context-free whole-window period, which
        // FillStateInfo ignores when summing.
        periodsByWorkCenter.AppendAbsent(workCenterIds, new[] { new PeriodContext(start, end) });
        return periodsByWorkCenter;
    }

    /// <summary>
    /// Sums the durations recorded for one reason id and pairs the sum with its name. An id absent
    /// from reasonNames gets an empty name.
    /// </summary>
    private ReasonDurationData GetReasonItem(ReasonDuration[] data,
        long expectedReasonId, Dictionary<long, string> reasonNames)
    {
        var duration = data
           .Where(x => x.ReasonId == expectedReasonId)
           .Select(x => x.Duration)
           .Sum();
        
        return new ReasonDurationData
            {
                ReasonName = reasonNames.TryGetValue(expectedReasonId, out var name) ? name : string.Empty,
                ReasonDuration = duration
            };
    }

    /// <summary>
    /// Returns one assessment per available equipment, ordered by department name and then by
    /// equipment name. The shifts within each assessment are ranked by their names.
    /// </summary>
    public DowntimeReasonAssessmentModel[] GetData(
        long[] workCenterIds,
        long[] departmentIdList,
        DateTimeOffset start,
        DateTimeOffset end,
        DowntimeReasonsAssesmentOptions options)
    {
        // Формируем основной список с данными
        var equipments = workCenterDataService
           .GetAvailableEquipments<EquipmentThinModel>(workCenterIds, departmentIdList)
           .ToArray();

        // Обработка workCenterIds (из id станков к фактическому данному)

        workCenterIds = equipments.Select(x => x.Id).ToArray(); // Запоминаем станки, данные по которым есть
        // Requested ids that matched no available equipment are discarded. If none remain, no
        // schedule or record queries run.
        if (!workCenterIds.Any())
        {
            return [];
        }

        // Every shift name id is requested, so the schedule covers all shifts.
        var filter = new ScheduleFilter
            {
                Period = new TimePeriod(start, end),
                ShiftNameIds = Query.All<ShiftName>().Select(x => x.Id).ToArray(),
            };

        var workCenterSchedule = scheduleAnalyticService.GetScheduleSegments(workCenterIds, filter);

        // ToDictionary throws if the schedule service returns two entries for one work center.
        var workCenterScheduleDictionary = workCenterSchedule
           .ToDictionary(x => x.WorkCenterId, x => x);
        var machineRefillSegments = GetMaintenanceRecords(workCenterIds, start, end);
        // Must run after GetMaintenanceRecords, because its result is the source of the
        // maintenance periods passed to Substraction.
        var machineStateSegments = GetStateRecords(workCenterIds, start, end, machineRefillSegments);


        var nonWorkingTimeName = scheduleAnalyticService.BreakBetweenShiftsName;

        List<DowntimeReasonAssessmentModel> assessmentList = [];
        foreach (var equipment in equipments)
        {
            // Throws KeyNotFoundException if the schedule service returned no entry for this
            // equipment.
            var equipmentScheduleSegments = workCenterScheduleDictionary[equipment.Id];

            // One AssessmentByShift per shift id, where TotalDuration is the summed length of that
            // shift's segments, with open segments closed at end. Segments without a shift id
            // become the non-working entry named by BreakBetweenShiftsName.
            var assesmentByShifts = equipmentScheduleSegments.ScheduleSegments
               .Select(ScheduleShiftPeriodContext.Create)
               .GroupBy(x => (shiftId: x.ShiftNameId ?? NonWorkingShiftNameId, ShiftName: x.ShiftName ?? nonWorkingTimeName))
               .ToDictionary(
                    x => x.Key.shiftId,
                    x => new AssessmentByShift
                        {
                            ShiftName = x.Key.ShiftName ?? nonWorkingTimeName,
                            TotalDuration = x.Sum(s => s.GetDuration(end))
                        });

            FillRefillInfo(
                machineRefillSegments[equipment.Id],
                equipmentScheduleSegments.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create),
                assesmentByShifts, end);

            // An empty state list is replaced by one whole-window period, so the shifts still have
            // a period to intersect with.
            var stateInfo = machineStateSegments[equipment.Id].Any()
                ? machineStateSegments[equipment.Id]
                : [new PeriodContext(start, end)];
            
            FillStateInfo(stateInfo, 
                equipmentScheduleSegments.ScheduleSegments.Select(ScheduleShiftPeriodContext.Create),
                assesmentByShifts, options, end);
            
            // Shifts are ranked by the Russian ordinal words for first, second and third, then by
            // the digits 1 to 4, with the rest last. A name such as "Shift 2" gets rank 4. OrderBy
            // keeps the dictionary order for equal ranks.
            var assessmentData = new DowntimeReasonAssessmentModel
                {
                    DepartmentId = equipment.DepartmentId,
                    DepartmentName = equipment.DepartmentName,
                    EquipmentId = equipment.Id,
                    EquipmentName = equipment.Name,
                    AssessmentByShifts = assesmentByShifts.Values
                       .OrderBy(x => x.ShiftName.IndexOf("первая", StringComparison.InvariantCultureIgnoreCase) >= 0
                            ? 0
                            : x.ShiftName.IndexOf("вторая", StringComparison.InvariantCultureIgnoreCase) >= 0
                                ? 1
                                : x.ShiftName.IndexOf("третья", StringComparison.InvariantCultureIgnoreCase) >= 0
                                    ? 2
                                    : x.ShiftName.IndexOf("1", StringComparison.InvariantCultureIgnoreCase) >= 0
                                        ? 3
                                        : x.ShiftName.IndexOf("2", StringComparison.InvariantCultureIgnoreCase) >= 0
                                            ? 4
                                            : x.ShiftName.IndexOf("3", StringComparison.InvariantCultureIgnoreCase) >= 0
                                                ? 5
                                                : x.ShiftName.IndexOf("4", StringComparison.InvariantCultureIgnoreCase) >= 0
                                                    ? 6
                                                    : 7)
                       .ToArray()
                };
            assessmentList.Add(assessmentData);
        }

        // Department and equipment names decide the order, so equipment from one department ends
        // up adjacent.
        return assessmentList.OrderBy(x => x.DepartmentName).ThenBy(x => x.EquipmentName).ToArray();
    }

    /// <summary>
    /// One state record combined with at most one linked downtime reason, as built in
    /// GetStateRecords.
    /// </summary>
    internal class StateReasonInfo
    {
        public long RecordId { get; set; }
        public long WorkCenterId { get; set; }
        public MachineStateType State { get; set; }
        public DateTimeOffset RecordStart { get; set; }
        public DateTimeOffset? RecordEnd { get; set; }
        /// <summary>
        /// The reason's interval when a reason is linked, otherwise the record's own interval.
        /// GetStateRecords bounds it by the window when building periods.
        /// </summary>
        public DateTimeOffset ReasonStart { get; set; }
        public DateTimeOffset? ReasonEnd { get; set; }
        /// <summary>
        /// Null when the record has no linked reason. FillStateInfo counts only non-null ids as
        /// downtime.
        /// </summary>
        public long? DowntimeReasonId { get; set; }
    }
}
