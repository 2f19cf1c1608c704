using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Builds the schedule segments the filter asks for, per schedule: the selected shifts (split into
    /// working time and breaks when breaks are asked for) and the gaps between shifts, in time order.
    /// </summary>
    public partial class ScheduleAnalyticService
    {
        private readonly record struct ShiftRow(long Id, long ScheduleId, long ShiftNameId, DateTimeOffset Start, DateTimeOffset End);

        private readonly record struct BreakRow(long Id, long ShiftId, long BreakNameId, DateTimeOffset Start, DateTimeOffset End);

        /// <summary>
        /// Every shift of the schedules that overlaps the period, whatever its name: the gaps between
        /// shifts are measured against all of them.
        /// </summary>
        private static IQueryable<ShiftRow> QueryShifts(IReadOnlyCollection<long> scheduleIds, ScheduleFilter filter)
        {
            var start = filter.Period.Start;
            var end = filter.Period.End;
            return Query.All<ScheduleShift>()
                .Where(x => scheduleIds.Contains(x.Schedule.Id))
                .Where(x => x.Start < end && x.End > start)
                .OrderBy(x => x.Start)
                .Select(x => new ShiftRow(x.Id, x.Schedule.Id, x.ShiftName.Id, x.Start, x.End));
        }

        private static IQueryable<BreakRow> QueryBreaks(IReadOnlyCollection<long> shiftIds)
        {
            return Query.All<ScheduleShiftBreak>()
                .Where(x => shiftIds.Contains(x.ScheduleShift.Id))
                .OrderBy(x => x.Start)
                .Select(x => new BreakRow(x.Id, x.ScheduleShift.Id, x.ShiftBreakName.Id, x.Start, x.End));
        }

        private Dictionary<long, IReadOnlyList<ScheduleSegment>> GetScheduleSegmentsBySchedules(IReadOnlyCollection<long> scheduleIds, ScheduleFilter filter)
        {
            var shifts = QueryShifts(scheduleIds, filter).ToArray();
            var breaks = filter.IncludeShiftBreaks
                ? QueryBreaks(shifts.Select(x => x.Id).ToArray()).ToArray()
                : [];
            var shiftNames = Query.All<ShiftName>().ToDictionary(x => x.Id, x => new NameColorValue(x.Name, x.Color));
            var breakNames = breaks.Length > 0
                ? Query.All<ShiftBreakName>().ToDictionary(x => x.Id, x => new NameColorValue(x.Name, x.Color))
                : new Dictionary<long, NameColorValue>();
            return BuildSegments(scheduleIds, filter, shifts, breaks, shiftNames, breakNames);
        }

        private async Task<Dictionary<long, IReadOnlyList<ScheduleSegment>>> GetScheduleSegmentsBySchedulesAsync(IReadOnlyCollection<long> scheduleIds, ScheduleFilter filter, CancellationToken cancellationToken)
        {
            var shifts = await QueryShifts(scheduleIds, filter).ToArrayAsync(cancellationToken);
            var breaks = filter.IncludeShiftBreaks
                ? await QueryBreaks(shifts.Select(x => x.Id).ToArray()).ToArrayAsync(cancellationToken)
                : [];
            var shiftNames = await GetShiftNamesAsync(cancellationToken);
            var breakNames = breaks.Length > 0
                ? await GetBreakNamesAsync(cancellationToken)
                : new Dictionary<long, NameColorValue>();
            return BuildSegments(scheduleIds, filter, shifts, breaks, shiftNames, breakNames);
        }

        /// <summary>
        /// Every requested schedule gets an entry, empty when it has no segments in the period.
        /// </summary>
        private Dictionary<long, IReadOnlyList<ScheduleSegment>> BuildSegments(
            IReadOnlyCollection<long> scheduleIds,
            ScheduleFilter filter,
            ShiftRow[] shifts,
            BreakRow[] breaks,
            Dictionary<long, NameColorValue> shiftNames,
            Dictionary<long, NameColorValue> breakNames)
        {
            var periodStart = filter.Period.Start;
            var periodEnd = filter.Period.End;
            var now = clock.Now;
            var selectedShiftNameIds = filter.ShiftNameIds.ToHashSet();
            var breaksByShift = breaks.ToLookup(x => x.ShiftId);

            var result = new Dictionary<long, IReadOnlyList<ScheduleSegment>>();
            foreach (var scheduleId in scheduleIds)
            {
                var scheduleShifts = shifts.Where(x => x.ScheduleId == scheduleId).ToArray();
                var segments = new List<ScheduleSegment>();

                foreach (var shift in scheduleShifts)
                {
                    if (!selectedShiftNameIds.Contains(shift.ShiftNameId))
                    {
                        continue;
                    }

                    if (filter.IncludeOnlyShiftsThatStartOnPeriod && (shift.Start < periodStart || shift.Start >= periodEnd))
                    {
                        continue;
                    }

                    var start = filter.CutShiftsStart && shift.Start < periodStart ? periodStart : shift.Start;
                    var end = filter.CutShiftsEnd && shift.End > periodEnd ? periodEnd : shift.End;
                    if (filter.CutByNow && end > now)
                    {
                        end = now;
                    }

                    if (end <= start)
                    {
                        continue;
                    }

                    var shiftName = shiftNames[shift.ShiftNameId];
                    var shiftInfo = new ShiftInfo
                    {
                        Id = shift.Id,
                        ShiftNameId = shift.ShiftNameId,
                        ShiftName = shiftName.Name,
                        ShiftColor = shiftName.Color
                    };

                    // Working time runs up to each break; the break is its own segment of the same shift.
                    var position = start;
                    foreach (var shiftBreak in breaksByShift[shift.Id])
                    {
                        var breakStart = shiftBreak.Start < position ? position : shiftBreak.Start;
                        var breakEnd = shiftBreak.End > end ? end : shiftBreak.End;
                        if (breakEnd <= breakStart)
                        {
                            continue;
                        }

                        if (breakStart > position)
                        {
                            segments.Add(new ScheduleSegment { Start = position, End = breakStart, Shift = shiftInfo });
                        }

                        var breakName = breakNames[shiftBreak.BreakNameId];
                        segments.Add(new ScheduleSegment
                        {
                            Start = breakStart,
                            End = breakEnd,
                            Shift = shiftInfo,
                            Break = new BreakInfo
                            {
                                Id = shiftBreak.Id,
                                BreakNameId = shiftBreak.BreakNameId,
                                BreakName = breakName.Name,
                                BreakColor = breakName.Color
                            }
                        });
                        position = breakEnd;
                    }

                    if (end > position)
                    {
                        segments.Add(new ScheduleSegment { Start = position, End = end, Shift = shiftInfo });
                    }
                }

                if (filter.IncludeBreaksBetweenShifts)
                {
                    // The time of the period no shift of the schedule covers, selected or not.
                    var gapsEnd = filter.CutByNow && now < periodEnd ? now : periodEnd;
                    var position = periodStart;
                    foreach (var shift in scheduleShifts)
                    {
                        var gapEnd = shift.Start < gapsEnd ? shift.Start : gapsEnd;
                        if (gapEnd > position)
                        {
                            segments.Add(new ScheduleSegment { Start = position, End = gapEnd });
                        }

                        if (shift.End > position)
                        {
                            position = shift.End;
                        }
                    }

                    if (gapsEnd > position)
                    {
                        segments.Add(new ScheduleSegment { Start = position, End = gapsEnd });
                    }
                }

                result[scheduleId] = segments.OrderBy(x => x.Start).ToArray();
            }

            return result;
        }
    }
}
