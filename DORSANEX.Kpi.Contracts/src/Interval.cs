/*
 * Time span carrying an id and a value, where End may be null.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

public class Interval : IIdContainer
{
    public long Id { get; set; }
    public DateTimeOffset Start { get; set; }
    public DateTimeOffset? End { get; set; } = null;
    public double Value { get; set; }

    /// <summary>
    /// Keeps the later start and earlier end, e.g. 10:00–12:00 cut by 11:00–13:00 gives
    /// 11:00–12:00; a null End stays null since the lifted comparison is false, and Id is not
    /// copied.
    /// </summary>
    public Interval CutBy(DateTimeOffset start, DateTimeOffset end) =>
        new Interval
        {
            Start = start > Start ? start : Start,
            End = end < End ? end : End,
            Value = Value
        };

    public Interval()
    {
    }

    public Interval(long id, DateTimeOffset start, DateTimeOffset? end, double value)
    {
        Id = id;
        Start = start;
        End = end;
        this.Value = value;
    }
}
