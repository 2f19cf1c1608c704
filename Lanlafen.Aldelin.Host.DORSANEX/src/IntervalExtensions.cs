/*
 * Streams time-ordered intervals, each with a start, an optional end (null meaning open-ended) and
 * a value, and returns new interval sequences lazily through yield. Each operator walks its inputs
 * once in start order and keeps only a small cursor or buffer, so inputs are expected sorted by
 * start and not overlapping unless stated. Gap filling, joining of equal neighbours, combining of
 * parallel sequences, windowing, clipping and overlap resolution all build new intervals through
 * the same start/end/value constructor. The Min helper treats a null end as unbounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public static class IntervalExtensions
    {
        /// <summary>
        /// īīīīīīīīīīīīīīīīīīīīīīīīīīīīīīī poīīīīīīīīī īīīīīīīīīīīīī
        /// </summary>
        public static IEnumerable<Interval<T>> FillNa<T>(
            this IEnumerable<Interval<T>> seq, T naValue, DateTimeOffset start, DateTimeOffset stop)
        {
            // pos marks where the previous interval ended, so any gap before the next start is
            // filled with naValue; for example, start 0, intervals (2,5) and (5,9), stop 12 give
            // (0,2,na), (2,5), (5,9), (9,12,na).
            var pos = start;

            foreach (var value in seq)
            {
                if (pos < value.Start)
                    yield return new(pos, value.Start, naValue);

                yield return value;

                // An open-ended interval covers everything after it, so nothing more is emitted,
                // not even the trailing fill up to stop.
                if (value.End == null)
                    yield break;

                pos = value.End.Value;
            }
            if (pos < stop)
                yield return new(pos, stop, naValue);
        }

        /// <summary>
        /// īīīīīīīīīīīīīīīīīīīīīīīīīīīīīīī poīīīīīīīīī īīīīīīīīīīīīī
        /// </summary>
        public static IEnumerable<Interval<T>> FillNa<T>(
            this IEnumerable<Interval<T>> seq, T naValue, DateTimeOffset start)
        {
            // Same as the overload above but without a stop, so no fill is added after the last
            // interval.
            var pos = start;

            foreach (var value in seq)
            {
                if (pos < value.Start)
                    yield return new(pos, value.Start, naValue);

                yield return value;

                if (value.End == null)
                    break;

                pos = value.End.Value;
            }
        }

        public static IEnumerable<Interval<T>> DistinctUntilChanged<T>(this IEnumerable<Interval<T>> src)
        {
            Interval<T>? cur = null;
            // end tracks the extended end of the run held in cur; its starting value is never read
            // while cur is null.
            DateTimeOffset? end = DateTimeOffset.MinValue;

            foreach (var value in src)
            {
                // A run grows only when the value is equal and the next interval starts exactly at
                // the run's end; a null end never matches a start, so open intervals are never
                // extended.
                if (cur != null &&
                    cur.Value.Equals(value.Value) &&
                    end == value.Start)
                {
                    end = value.End;
                    continue;
                }

                if (cur != null)
                {
                    yield return Get();
                    cur = value;
                    end = cur.End;
                }
                else
                {
                    cur = value;
                    end = cur.End;
                }
            }

            if (cur != null)
            {
                yield return Get();
            }

            Interval<T> Get()
            {
                // Returns the original instance when the run was not extended, and otherwise a
                // copy stretched to the joined end.
                return cur!.End == end ? cur : new(cur.Start, end, cur.Value);
            }
        }

        public static IEnumerable<Interval<TO>> Merge<T, TO>(
            this IEnumerable<Interval<T>>[] sequences, Func<T[], TO> transform)
        {
            // args is reused for every output, so transform must not keep the array it receives.
            var args = new T[sequences.Length];
            var en = Array.ConvertAll(sequences, (s) => s.GetEnumerator());

            try
            {
                var hasNext = Array.ConvertAll(en, (e) => e.MoveNext());

                // Output stops as soon as any sequence runs out, since no common segment can exist
                // past that point.
                while (hasNext.All((v) => v))
                {
                    // A null end counts as MaxValue, so an open-ended segment is emitted with end
                    // MaxValue rather than null.
                    var minEnd = en.Min((v) => v.Current.End ?? DateTimeOffset.MaxValue);
                    var lastStart = en.Max((v) => v.Current.Start);

                    // For example, (0,10) and (5,7) give minEnd 7 and lastStart 5, so (5,7) is
                    // emitted; only the second sequence then advances.
                    if (lastStart < minEnd)
                    {
                        for (int i = 0; i < args.Length; i++)
                            args[i] = en[i].Current.Value;

                        yield return new(lastStart, minEnd, transform(args));
                    }

                    // Every enumerator whose current interval ends at minEnd advances, including
                    // several at once when ends coincide.
                    for (int i = 0; i < en.Length; i++)
                        if ((en[i].Current.End ?? DateTimeOffset.MaxValue) == minEnd)
                            hasNext[i] = en[i].MoveNext();
                }
            }
            finally
            {
                foreach (var e in en)
                    e.Dispose();
            }
        }

        public static IEnumerable<Interval<TO>> Merge<T1, T2, TO>(this IEnumerable<Interval<T1>> seq1,
            IEnumerable<Interval<T2>> seq2, Func<T1, T2, TO> transform)
        {
            using var e1 = seq1.GetEnumerator();
            using var e2 = seq2.GetEnumerator();

            bool b1 = e1.MoveNext();
            bool b2 = e2.MoveNext();

            while (b1 && b2)
            {
                var v1 = e1.Current;
                var v2 = e2.Current;

                if (v1.Start < v2.Start)
                {
                    // A null end makes the lifted comparison false, so an open interval always
                    // counts as overlapping the later start.
                    if (!(v1.End <= v2.Start))
                    {
                        yield return new(v2.Start, Min(v1.End, v2.End), transform(v1.Value, v2.Value));
                    }
                }
                else
                {
                    if (!(v2.End <= v1.Start))
                    {
                        yield return new(v1.Start, Min(v1.End, v2.End), transform(v1.Value, v2.Value));
                    }
                }
                // The sequence whose interval ends first advances; an open-ended interval is held
                // while the other side moves on.
                if (v2.End == null || (v1.End != null && v1.End <= v2.End))
                    b1 = e1.MoveNext();
                else if (v1.End == null || (v2.End != null && v2.End <= v1.End))
                    b2 = e2.MoveNext();
                else
                    break;
            }
        }

        public static IEnumerable<Interval<IEnumerable<Interval<T>>>> Window<T, TG>(
            this IEnumerable<Interval<T>> src, IEnumerable<Interval<TG>> windows)
        {
            using var e = src.GetEnumerator();
            // moved is true once the source is exhausted, including when it was empty from the
            // start.
            bool moved = false;

            if (!e.MoveNext())
                moved = true;

            foreach (var w in windows)
            {
                var intervals = new List<Interval<T>>();

                // If the window's end is null, this lifted comparison is false and the window gets
                // an empty list.
                while (!moved && e.Current.Start < w.End)
                {
                    if (!(e.Current.End <= w.Start))
                        intervals.Add(new(Max(w.Start, e.Current.Start),
                            Min(w.End, e.Current.End),
                            e.Current.Value));
                    // An interval reaching past the window end is kept current so its remainder is
                    // clipped into the next window.
                    if (e.Current.End <= w.End)
                        moved = !e.MoveNext();
                    else
                        break;
                }

                yield return new(w.Start, w.End, intervals);
            }
        }

        public static IEnumerable<Interval<T>> Cut<T>(this IEnumerable<Interval<T>> src,
            DateTimeOffset? start = null, DateTimeOffset? end = null)
        {
            foreach (var val in src)
            {
                // For example, start 5 and end 8 cut (2,10) to (5,8), keep (6,7) whole and drop
                // (1,4).
                if (start == null || start <= val.Start)
                {
                    // An interval with a null end fails this comparison while end is set, so it
                    // falls through and is cut at end.
                    if (val.End <= end || end == null)
                        yield return val;
                    else if (val.Start < end)
                        yield return new(val.Start, end, val.Value);
                }
                else if (val.End == null || start < val.End)
                    yield return new(start!.Value, Min(end, val.End), val.Value);
            }
        }

        private static DateTimeOffset Max(DateTimeOffset v1, DateTimeOffset v2)
            => v1 < v2 ? v2 : v1;

        private static DateTimeOffset? Min(DateTimeOffset? v1, DateTimeOffset? v2)
            => v1 == null ? v2 : v2 < v1 ? v2 : v1;

        public static IEnumerable<Interval<T>> MergeLastOverlapping<T>(this IEnumerable<Interval<T>> src)
        {
            IEnumerable<Interval<T>> Iterate()
            {
                var prev = new List<Interval<T>>(); // prev values of same sensor
                var pos = DateTimeOffset.MinValue;    // Last returned end

                // Writes out buffered intervals up to end, newest first; pieces already covered
                // are removed, while those reaching past end stay buffered to continue later.
                IEnumerable<Interval<T>> Combine(DateTimeOffset end)
                {
                    // write last values
                    for (int i = prev.Count - 1; i >= 0; i--)
                    {
                        var cur = prev[i];
                        // A piece ends at the earlier of its own end and the next newer buffered
                        // start, or at end for the newest; an open result becomes MaxValue.
                        var nextStart = Min(cur.End, i == prev.Count - 1 ? end : prev[i + 1].Start)
                            ?? DateTimeOffset.MaxValue;

                        if (pos < nextStart)
                        {
                            // return value
                            yield return pos == cur.Start && nextStart == cur.End
                                ? cur
                                : new(pos, nextStart, cur.Value);
                        }
                        // A null end compares false here, so open-ended intervals stay buffered
                        // until the final flush.
                        if (cur.End <= nextStart) // value already merged
                        {
                            prev.RemoveAt(i);
                        }

                        pos = nextStart;
                    }

                    pos = end;
                }

                // For example, A (0,10) then B (5,8): the arrival of B writes A up to 5 and keeps
                // A buffered; the flush writes B whole, then A resumes as (8,10).
                foreach (var cur in src)
                {
                    foreach (var v in Combine(cur.Start))
                        yield return v;

                    prev.Add(cur);
                }

                // Flush left
                using var e = Combine(DateTimeOffset.MaxValue).GetEnumerator();
                while (e.MoveNext())
                    yield return e.Current;
            }

            // Pieces of the same value split by the buffering are joined again into single
            // intervals.
            return DistinctUntilChanged(Iterate());
        }
    }
}
