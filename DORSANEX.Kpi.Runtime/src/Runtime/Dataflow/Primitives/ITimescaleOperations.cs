/*
 * Time-axis operations over T: comparing points, finding the next range start, intersecting a
 * frame with a range, and an empty frame.
 */
using System.Collections.Generic;

namespace DORSANEX.Kpi.Runtime.Dataflow.Primitives
{
    public interface ITimescaleOperations<T, TD> : IComparer<T> where TD : DataFrame<T>
    {
        T GetNextRangeStart(Range<T> range);

        TD Intersect(Range<T> range, TD dataFrame);

        TD Empty { get; }
    }
}
