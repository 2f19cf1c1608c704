/*
 * A time span with a value, where a null End marks an interval still open.
 */
using System.Diagnostics;

namespace DORSANEX.Kpi.Runtime;

[DebuggerDisplay("{Start} {End} {Value}")]
public class Interval<T>
{
    public DateTimeOffset Start { get; init; }
    public DateTimeOffset? End { get; init; }
    /// <summary>
    /// Value is a writable field, so it stays mutable after construction even though Start and End
    /// are init-only.
    /// </summary>
    public T Value;

    public override bool Equals(object? obj)
    {
        if (obj is Interval<T> other)
        {
            return
                other.Start == Start &&
                other.End == End &&
                Value.Equals(other.Value);
        }

        return false;
    }

    public override int GetHashCode()
    {
        // Hashing only Start stays consistent with Equals, because equal intervals always share
        // Start.
        return Start.GetHashCode();
    }

    public override string ToString()
    {
        return $"{Start} {End} {Value}";
    }

    public Interval()
    {
    }

    public Interval(DateTimeOffset start, DateTimeOffset? end, T value)
    {
        Start = start;
        End = end;
        Value = value;
    }
}
