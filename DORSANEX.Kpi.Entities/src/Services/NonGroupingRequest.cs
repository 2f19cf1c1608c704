/*
 * Builds an ungrouped interval query: each measurement interval is paired with each requested
 * period, kept only if it overlaps that period and has a value, and clipped to the period bounds.
 */
using DORSANEX.Kpi.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities.Services;

internal class NonGroupingRequest : RequestBase
{
    protected override IQueryable<IntervalValue> BuildResult(Session session, IQueryable<Period> periodsQry,
        IQueryable<Function> values)
    {
        // Flattens the functions into one row per interval, carrying the equipment id; an interval
        // overlapping two periods later yields a row for each.
        var intervals = values.SelectMany(v => v.Intervals.Select(i => new { equipment = v.EquipmentId, interval = i }));

        //Intersect periods and intervals similar to DataObjectsIntervalAssembler.IntersectValues
        var vs = periodsQry
            .SelectMany(period =>
                intervals.Select(interval => new
                {
                    interval.equipment,
                    value = interval.interval.Value,
                    vStart = interval.interval.Start,
                    vEnd = interval.interval.End,
                    pStart = period.Start,
                    pEnd = period.End,
                    start = interval.interval.Start < period.Start ? period.Start : interval.interval.Start,
                    end =
                        !interval.interval.End.HasValue || interval.interval.End > period.End
                            ? period.End
                            : interval.interval.End.Value
                })
            )
            .Where(x => x.vStart <= x.pEnd && (!x.vEnd.HasValue || x.vEnd >= x.pStart))
            .Where(v => v.value.HasValue);

        // Duration is the clipped end minus the clipped start, with an open end counting as the
        // period end: an interval from 08:00 with no end, against a 09:00–12:00 period, gives 3 h.
        // The ?? 0 never applies after the HasValue filter.
        return vs.Select(x => new IntervalValue
        {
            Duration = x.end - x.start,
            Value = x.value ?? 0,
            Tag = null
        });
    }
}
