/*
 * Tracks the overall time span covered by appended interval batches.
 */
using System;
using System.Linq;

namespace DORSANEX.Kpi.Runtime
{
    public class IntervalsCollection
    {
        /// <summary>
        /// Starting at MaxValue and MinValue makes IsEmpty true until a closed interval is
        /// appended.
        /// </summary>
        public DateTimeOffset Start { get; private set; } = DateTimeOffset.MaxValue;
        public DateTimeOffset End { get; private set; } = DateTimeOffset.MinValue;

        public bool IsEmpty => End < Start;

        public void Append(Interval<double>[] intervals)
        {
            if (!intervals.Any())
            {
                return;
            }

            Start = intervals.Aggregate(Start, (seed, v) => seed < v.Start ? seed : v.Start);
            // Open-ended intervals are skipped here, so a batch with a single open interval sets
            // Start while End stays MinValue, and IsEmpty remains true.
            End = intervals.Where(v => v.End.HasValue).Aggregate(End, (seed, v) => seed < v.End.Value ? v.End.Value : seed);
        }
    }
}
