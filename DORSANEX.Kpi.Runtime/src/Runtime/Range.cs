/*
 * Pair of start and end values with read-only properties and value equality, where two ranges are
 * equal when both ends are equal by Equals.
 */
using System;

namespace DORSANEX.Kpi.Runtime
{
    public class Range<T>
    {
        public T Start { get; }
        public T End { get; }

        public Range(T start, T end)
        {
            Start = start;
            End = end;
        }

        public override bool Equals(object obj)
        {
            return (obj is Range<T> other) && other.End.Equals(End) && other.Start.Equals(Start);
        }

        public override int GetHashCode()
        {
            // Weights 13 and 7 make swapping the ends usually change the hash.
            return Start.GetHashCode() * 13 + End.GetHashCode() * 7;
        }

        public override string ToString()
        {
            return $"start={Start} end={End}";
        }
    }
}
