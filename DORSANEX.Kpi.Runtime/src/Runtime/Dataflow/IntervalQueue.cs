using System.Collections;

namespace DORSANEX.Kpi.Runtime.Dataflow;

/// <summary>
/// Time-ordered intervals of one input that are not consumed yet. QueueEnd is how far the input is
/// known: the end of the last closed interval, or the start of an open one.
/// </summary>
public class IntervalQueue<T> : IEnumerable<Interval<T>>
{
    private readonly LinkedList<Interval<T>> intervals = new();

    public DateTimeOffset QueueEnd { get; private set; } = DateTimeOffset.MinValue;

    public void Enqueue(IEnumerable<Interval<T>> newIntervals)
    {
        foreach (var interval in newIntervals)
        {
            intervals.AddLast(interval);
            var known = interval.End ?? interval.Start;
            if (known > QueueEnd)
                QueueEnd = known;
        }
    }

    /// <summary>
    /// Drops what lies before time; an interval reaching past it keeps its part from time on.
    /// </summary>
    public void DequeueUntil(DateTimeOffset time)
    {
        while (intervals.First is { } node && node.Value.Start < time)
        {
            var interval = node.Value;
            intervals.RemoveFirst();
            if (interval.End == null || interval.End > time)
            {
                intervals.AddFirst(new Interval<T>(time, interval.End, interval.Value));
                break;
            }
        }
    }

    public IEnumerator<Interval<T>> GetEnumerator() => intervals.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
