using DORSANEX.Core.DO;
using Lanlafen.Orm;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Contracts;
using KpiValue = System.Double;

namespace DORSANEX.Kpi.Entities.Services;

/// <summary>
/// Groups the intervals by the value of the tag function (the description tagId) of the same
/// equipment at the same time.
/// </summary>
internal class GroupingRequest : RequestBase
{
    private readonly long tagId;

    public GroupingRequest(long tagId)
    {
        this.tagId = tagId;
    }

    protected override IQueryable<IntervalValue> BuildResult(Session session, IQueryable<Period> periodsQry,
        IQueryable<Function> values)
    {
        var equipmentIds = values.Select(v => v.EquipmentId).ToArray();
        var tags = session.Query.All<Function>()
            .Where(f => f.Description.Id == tagId && equipmentIds.Contains(f.EquipmentId))
            .SelectMany(f => f.Intervals.Select(i => new { equipment = f.EquipmentId, interval = i }))
            .Where(t => t.interval.Value.HasValue)
            .ToArray();
        var intervals = values.SelectMany(v => v.Intervals.Select(i => new { equipment = v.EquipmentId, interval = i }))
            .Where(x => x.interval.Value.HasValue)
            .ToArray();
        // Each interval is cut by the period and by every tag interval of its equipment; a part
        // gets the tag interval's value as its tag.
        var parts = periodsQry.AsEnumerable().SelectMany(period =>
            intervals.SelectMany(x => tags.Where(t => t.equipment == x.equipment).Select(t =>
            {
                var start = x.interval.Start < period.Start ? period.Start : x.interval.Start;
                start = t.interval.Start > start ? t.interval.Start : start;
                var end = !x.interval.End.HasValue || x.interval.End > period.End ? period.End : x.interval.End.Value;
                end = t.interval.End.HasValue && t.interval.End < end ? t.interval.End.Value : end;
                return new { start, end, x.interval.Value, tag = (long)t.interval.Value.Value };
            })))
            .Where(p => p.start < p.end);
        return parts.Select(p => new IntervalValue
        {
            Duration = p.end - p.start,
            Value = p.Value ?? 0,
            Tag = p.tag
        }).AsQueryable();
    }
}

internal class IntervalValue
{
    /// <summary>
    /// Length of time the value held.
    /// </summary>
    public TimeSpan Duration { get; init; }
    
    public KpiValue Value { get; init; }

    public long? Tag { get; init; }
}
