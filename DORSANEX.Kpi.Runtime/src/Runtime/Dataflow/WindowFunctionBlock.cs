/*
 * Turns a stream of intervals into one aggregated interval per window step, with windows aligned
 * to step boundaries counted from midnight. Incoming intervals are buffered in a queue. A window
 * is emitted only once queued data reaches its end. The queue is then trimmed by one step, and the
 * window advances by GetNextWindow. Values matched by noDataSelector are left out of the
 * aggregation and can produce a filler interval.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;

#endregion

namespace DORSANEX.Kpi.Runtime.Dataflow
{
    public class WindowFunctionBlock<T, TO> : SequenceFunctionBlock<T, T, TO>
    {
        private readonly int widthSeconds;
        private readonly int stepSeconds;
        private readonly Func<IEnumerable<Interval<T>>, TO> windowAggregation;
        private readonly Func<T, bool> noDataSelector;
        private readonly TO noDataFillValue;

        private readonly IntervalQueue<T> argsQueue = new IntervalQueue<T>();
        private DateTimeOffset currentWindowStart = DateTimeOffset.MinValue;
        private DateTimeOffset currentWindowEnd = DateTimeOffset.MinValue;

        public WindowFunctionBlock(
            Func<IEnumerable<Interval<T>>, TO> windowAggregation,
            int widthSeconds,
            int stepSeconds,
            IFunctionBlock<T, T> argument,
            Func<T, bool> noDataSelector = null,
            TO noDataFillValue = default
        ) : base(argument)
        {
            this.windowAggregation = windowAggregation;
            this.widthSeconds = widthSeconds;
            this.stepSeconds = stepSeconds;
            this.noDataSelector = noDataSelector ?? ((_) => false);
            this.noDataFillValue = noDataFillValue;
        }


        private bool initialized = false;

        /// <summary>
        /// Returns null until a non-empty batch arrives. The first end is first Start minus a step
        /// plus the width, moved to the next step boundary: step 60, width 300 and Start 10:00:30
        /// give end 10:04:30, snapped to 10:05:00, so the window runs 10:00:00 to 10:05:00.
        /// </summary>
        protected override Interval<TO>[] Transformation(Interval<T>[] intervals)
        {
            // WindowFunctionBlock is not free to initialize currentWindowStart, so it is initialized
            // the first time Transformation is called with values

            if (!initialized && intervals.Any())
            {
                initialized = true;
                currentWindowStart = intervals[0].Start.AddSeconds(-stepSeconds);
                currentWindowEnd = currentWindowStart.AddSeconds(widthSeconds);
                WindowFunctionHelper.GetNextWindow(
                    ref currentWindowStart,
                    ref currentWindowEnd,
                    widthSeconds,
                    stepSeconds);
            }

            argsQueue.Enqueue(intervals);

            if (!initialized)
                return default;


            var mainWindows = new List<Interval<TO>>();

            // A window is computed only when queued data covers it to its end; the rest waits for
            // later batches.
            while (argsQueue.Any() && currentWindowEnd <= argsQueue.QueueEnd)
            {
                var windowContent =
                    argsQueue.TakeWhile(i => i.Start < currentWindowEnd).Cut(end: currentWindowEnd).ToArray();

                var value = windowAggregation(windowContent.Where((i) => !noDataSelector(i.Value)));

                var totalDuration =
                    WindowFunctionHelper.GetTotalDuration(windowContent.Where((i) => !noDataSelector(i.Value)));

                var noDataDuration =
                    WindowFunctionHelper.GetTotalDuration(windowContent.Where((i) => noDataSelector(i.Value)));

                // Only the window's first step leaves the queue, so the overlap of width minus
                // step stays for the next window.
                argsQueue.DequeueUntil(currentWindowStart.AddSeconds(stepSeconds));


                if (windowContent.Any())
                {
                    // we need to trim result of aggregation so it doesn't cover next step if window contains not enough values
                    var resultInterval = Math.Min(totalDuration.TotalSeconds, stepSeconds);
                    var end = windowContent[0].Start.AddSeconds(resultInterval);
                    var interval = new Interval<TO>(windowContent[0].Start, end, value);

                    mainWindows.Add(interval);

                    // If data covers under a step and no-data intervals exist, noDataFillValue
                    // fills the rest: step 60 with 40 s of data gives a 40 s value and a 20 s
                    // filler.
                    var fillerDurationSeconds = stepSeconds - resultInterval;

                    if (fillerDurationSeconds > 0 && noDataDuration > TimeSpan.Zero)
                    {
                        var filler = new Interval<TO>(end, end.AddSeconds(fillerDurationSeconds), noDataFillValue);
                        mainWindows.Add(filler);
                    }
                }

                WindowFunctionHelper.GetNextWindow(
                    ref currentWindowStart,
                    ref currentWindowEnd,
                    widthSeconds,
                    stepSeconds);
            }

            return mainWindows.MergeLastOverlapping().ToArray();
        }
    }
}
