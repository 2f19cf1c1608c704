/*
 * Data frame over a time-ordered array of double intervals, plus the singleton timescale
 * operations DataSource and HistoryRequestSubscription use for such frames: chronological
 * comparison, the next expected frame start and cutting a frame to a range.
 */
#region using

using System;
using System.Linq;

#endregion

#nullable enable

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives;

public class IntervalDataFrame : DataFrame<DateTimeOffset>
{
    /// <summary>
    /// An empty array yields the shared Empty frame instead of a new instance.
    /// </summary>
    public static IntervalDataFrame Create(Interval<double>[] intervals)
        => intervals.Any()
            ? new IntervalDataFrame(intervals)
            : IntervalsDataFrameOperations.Instance.Empty;


    public Interval<double>[] Intervals { get; }

    public override Range<DateTimeOffset> Range { get; }

    private IntervalDataFrame(Interval<double>[] intervals)
    {
        Intervals = intervals;

        // Assumes intervals in time order; an open last End counts as MaxValue, and the empty
        // frame gets the inverted range MaxValue to MinValue.
        Range = intervals.Length == 0
            ? new(DateTimeOffset.MaxValue, DateTimeOffset.MinValue)
            : new(intervals.First().Start, Intervals.Last().End ?? DateTimeOffset.MaxValue);
    }

    public static IntervalDataFrame Empty { get; } = new(Array.Empty<Interval<double>>());
}




public class IntervalsDataFrameOperations : ITimescaleOperations<DateTimeOffset, IntervalDataFrame>,
    System.Collections.Generic.IComparer<DateTimeOffset>
{
    private IntervalsDataFrameOperations()
    {
    }

    public int Compare(DateTimeOffset x, DateTimeOffset y) => x.CompareTo(y);

    /// <summary>
    /// The next frame is expected to start exactly where the last one ended.
    /// </summary>
    public DateTimeOffset GetNextRangeStart(Range<DateTimeOffset> range)
        => range.End;

    public IntervalDataFrame Empty { get; } = IntervalDataFrame.Empty;


    /// <summary>
    /// A frame wholly inside the range, both bounds inclusive, is returned unchanged; otherwise its
    /// intervals are cut to the range and an empty result becomes Empty.
    /// </summary>
    public IntervalDataFrame Intersect(Range<DateTimeOffset> range, IntervalDataFrame dataFrame)
    {
        if (Includes(range, dataFrame.Range))
            return dataFrame;


        var cutted = dataFrame.Intervals
            .Cut(range.Start, range.End)
            .ToArray();

        return (cutted.Length == 0)
            ? Empty
            : IntervalDataFrame.Create(cutted);
    }

    private bool Includes(Range<DateTimeOffset> range1, Range<DateTimeOffset> range2) =>
        range1.Start <= range2.Start && range2.End <= range1.End;

    public static IntervalsDataFrameOperations Instance { get; } = new IntervalsDataFrameOperations();
}
