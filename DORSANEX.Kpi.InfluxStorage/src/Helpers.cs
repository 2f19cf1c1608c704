/*
 * Bridges dataframe reads and writes to an InfluxAdapter. Reads clamp the requested range and
 * return all matching intervals to the resolver callback as one dataframe. Writes append every
 * interval of every dataframe in order and then flush once.
 */
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;

namespace DORSANEX.Kpi.InfluxStorage;

static class Helpers
{
    internal static async Task ReadDataframesAsync(Range<DateTimeOffset> range, bool valuesRequired,
        RequestHistoryResponseResolver<DateTimeOffset, IntervalDataFrame> callback,
        InfluxAdapter writer)
    {
        // Clamping keeps both ends inside FlexQueryExtensions' supported window; for example, a
        // range starting before MinTimestamp is read from MinTimestamp.
        var start = range.Start < FlexQueryExtensions.MinTimestamp
            ? FlexQueryExtensions.MinTimestamp
            : range.Start;
        var stop = FlexQueryExtensions.MaxTimestamp < range.End
            ? FlexQueryExtensions.MaxTimestamp
            : range.End;

        var intervals = await writer.RequestValuesAsync(start, stop, null, valuesRequired);

        // Write data to the caller
        callback.Completed(IntervalDataFrame.Create(intervals));
    }

    internal static async Task WriteDataframesAsync(IntervalDataFrame[] dataframes, InfluxAdapter writer)
    {
        foreach (var interval in dataframes.SelectMany(df => df.Intervals))
        {
            await writer.AppendAsync(interval.Value, interval.Start, interval.End.Value);
        }

        await writer.FlushAsync();
    }
}
