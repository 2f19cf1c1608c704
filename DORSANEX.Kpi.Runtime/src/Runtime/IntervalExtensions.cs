/*
 * Extension methods over sequences of Interval<T> (a start, an optional end, a value) that fill
 * gaps, join runs of equal values, combine parallel sequences, split a sequence across windows,
 * clip to a range and resolve overlaps. Most are lazy iterators that read each input once in
 * order, so FillNa, both Merge overloads and Window expect inputs sorted by start without
 * overlaps. A null End means the interval has no end, and the private Min treats it as unbounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DORSANEX.Kpi.Runtime
{
    public static class IntervalExtensions
    {
        /// <summary>
        /// pos marks where output has reached, a gap before the next interval is filled with
        /// naValue, and input intervals pass through unclipped. Example: start 0, stop 10 and input
        /// [2,5), [5,8) give [0,2) na, [2,5), [5,8), [8,10) na.
        /// </summary>
        public static IEnumerable<Interval<T>> FillNa<T>(this IEnumerable<Interval<T>> seq, T naValue, DateTimeOffset start, DateTimeOffset stop)
        {
            var pos = start;

            foreach (var kpi in seq)
            {
                if (pos < kpi.Start)
                    yield return new Interval<T>(pos, kpi.Start, naValue);

                yield return kpi;

                // An interval without an end covers all that follows, so the rest of the input and
                // the trailing fill are skipped.
                if (kpi.End == null)
                    yield break;

                pos = kpi.End.Value;
            }

            if (pos < stop)
                yield return new Interval<T>(pos, stop, naValue);
        }

        /// <summary>
        /// Combines all continuous intervals to one
        /// </summary>
        public static IEnumerable<Interval<T>> DistinctUntilChanged<T>(this IEnumerable<Interval<T>> src)
        {
            Interval<T> cur = null;
            var end = (DateTimeOffset?)DateTimeOffset.MinValue;

            foreach (var item in src)
            {
                if(cur != null)
                {
                    // A run grows only when the values are equal and the next interval starts
                    // exactly at the run's end; a null end never matches. Example: [0,2) a, [2,4)
                    // a, [5,6) a gives [0,4) a and [5,6) a.
                    if (cur.Value.Equals(item.Value) && end == item.Start)
                        end = item.End;
                    else
                    {
                        yield return DistinctUntilChangedItem();
                        cur = item;
                        end = cur.End;
                    }
                }
                else
                {
                    cur = item;
                    end = cur.End;
                }
            }

            if (cur != null)
                yield return DistinctUntilChangedItem();

            yield break;

            // Reuses the original object when the run was never extended.
            Interval<T> DistinctUntilChangedItem() => 
                (cur.End == end) ? cur : new Interval<T>(cur.Start, end, cur.Value);
        }

        /// <summary>
        /// Merges intervals of the same time
        /// </summary>
        public static IEnumerable<Interval<TO>> Merge<T, TO>(this IEnumerable<Interval<T>>[] sequences, Func<T[], TO> transform)
        {
            // Each step emits the span from the latest current start to the earliest current end,
            // if it is not empty, then advances every sequence ending there; output stops when any
            // sequence runs out. The same args array is refilled and handed to transform on every
            // step. Example: A = [0,5) x, [5,10) y and B = [0,3) p, [3,10) q give [0,3) (x,p),
            // [3,5) (x,q), [5,10) (y,q).
            var args = new T[sequences.Length];
            var en = Array.ConvertAll(sequences, s => s.GetEnumerator());
            try
            {
                var hasNext = Array.ConvertAll(en, e => e.MoveNext());

                while (hasNext.All(v => v))
                {
                    // An open end counts as MaxValue, so output reaching it ends at MaxValue
                    // rather than null.
                    var minEnd = en.Min(v => v.Current.End ?? DateTimeOffset.MaxValue);
                    var start = en.Max(v => v.Current.Start);

                    if (start < minEnd)
                    {
                        for (var i = 0; i < args.Length; i++)
                        {
                            args[i] = en[i].Current.Value;
                        }

                        yield return new Interval<TO>(start, minEnd, transform(args));
                    }

                    for (var i = 0; i < en.Length; i++)
                    {
                        if ((en[i].Current.End ?? DateTimeOffset.MaxValue) == minEnd)
                            hasNext[i] = en[i].MoveNext();
                    }
                }
            }
            finally
            {
                foreach (var e in en)
                    e.Dispose();
            }
        }

        /// <summary>
        /// Same sweep for two sequences: emit the overlap from the later start to the earlier end,
        /// then advance one side; open ends stay null in the output.
        /// </summary>
        public static IEnumerable<Interval<TO>> Merge<T1, T2, TO>(
            this IEnumerable<Interval<T1>> seq1,
            IEnumerable<Interval<T2>> seq2,
            Func<T1, T2, TO> transform)
        {
            using (var en1 = seq1.GetEnumerator())
            using (var en2 = seq2.GetEnumerator())
            {

                var hasNext1 = en1.MoveNext();
                var hasNext2 = en2.MoveNext();

                while (hasNext1 && hasNext2)
                {
                    var r1 = en1.Current;
                    var r2 = en2.Current;

                    if (r1.Start < r2.Start)
                    {
                        if(!(r1.End <= r2.Start))
                            yield return new Interval<TO>(r2.Start, Min(r1.End, r2.End), transform(r1.Value, r2.Value));
                    }
                    else
                    {
                        if(!(r2.End <= r1.Start))
                            yield return new Interval<TO>(r1.Start, Min(r1.End, r2.End), transform(r1.Value, r2.Value));
                    }

                    // The first side advances when it ends no later than the second or the second
                    // has no end; if only the first is open, the lifted comparison is false and
                    // the second advances.
                    if(r2.End == null || r1.End <= r2.End)
                        hasNext1 = en1.MoveNext();
                    else 
                        hasNext2 = en2.MoveNext();
                }

            }
        }

        /// <summary>
        /// Each window gets the overlapping parts of source intervals clipped to its bounds,
        /// possibly none, and an empty src yields no windows at all. Example: windows [0,10),
        /// [10,20) and source [5,15) v give [5,10) v and [10,15) v.
        /// </summary>
        public static IEnumerable<Interval<IEnumerable<Interval<T>>>> Window<T, TG>(
            this IEnumerable<Interval<T>> src, 
            IEnumerable<Interval<TG>> windows)
        {
            using (var en = src.GetEnumerator())
            {
                bool srcCompleted = false;

                if (!en.MoveNext())
                    yield break;

                foreach (var window in windows)
                {
                    var winContent = new List<Interval<T>>();
                    while (!srcCompleted && en.Current.Start < window.End)
                    {
                        if (!(en.Current.End <= window.Start))
                            winContent.Add(
                                new Interval<T>(
                                    Max(window.Start, en.Current.Start),
                                    Min(window.End, en.Current.End),
                                    en.Current.Value));

                        // An interval ending past this window stays current so its remainder lands
                        // in the next window.
                        if (en.Current.End <= window.End)
                            srcCompleted = !en.MoveNext();
                        else
                            break;
                    }

                    yield return new Interval<IEnumerable<Interval<T>>>(
                        window.Start,
                        window.End,
                        winContent.AsReadOnly());
                }
            }
        }

        /// <summary>
        /// Drops intervals wholly before start or at or after end and clips the rest, while a null
        /// bound leaves that side open. Example: [2,8) cut to 4 and 6 gives [4,6), and an open
        /// [2,null) cut at end 6 gives [2,6).
        /// </summary>
        public static IEnumerable<Interval<T>> Cut<T>(
            this IEnumerable<Interval<T>> src,
            DateTimeOffset? start = null,
            DateTimeOffset? end = null)
        {
            return
                from item in src
                where !(start != null && start >= item.End) &&
                      !(end != null && item.Start >= end)
                select
                    (start >= item.End || end <= item.Start) ?
                        item :
                        new Interval<T>(
                            (start != null && item.Start < start) ? start.Value : item.Start,
                            (end < item.End || item.End == null) ? (DateTimeOffset?)end : item.End,
                            item.Value);
        }

        /// <summary>
        /// With preserveArea the value is rescaled so value times duration is kept, provided both
        /// the original and the clipped end exist. Example: 10 over [0,10) clipped to [0,5) becomes
        /// 10 × 10 / 5 = 20.
        /// </summary>
        public static IEnumerable<Interval<double>> CutDoubleIntervalWithAreaCompensation(
            this IEnumerable<Interval<double>> src,
            DateTimeOffset? start = null,
            DateTimeOffset? end = null,
            bool preserveArea = false)
        {
            foreach (var item in src)
            {
                if ((start != null && item.End != null && start >= item.End.Value) ||
                    (end != null && item.Start >= end.Value))
                    continue;



                if ((start == null || item.End == null || start < item.End) && (item.Start < end || end == null))
                {
                    var instervalStart = (start != null && item.Start < start) ? start.Value : item.Start;
                    var intervalEnd = (end < item.End || item.End == null) ? (DateTimeOffset?)end : item.End;


                    var val = (item.End != null && intervalEnd != null && preserveArea)
                                ? (item.Value * (item.End.Value.Subtract(item.Start)).Ticks) / (intervalEnd.Value.Subtract(instervalStart).Ticks)
                                : item.Value;

                    yield return new Interval<double>(instervalStart, intervalEnd, val);
                }
                else
                    yield return item;
            }
        }

        /// <summary>
        /// Drops nulls, sorts by start then end, fills gaps with emptyValue and trims overlaps, so
        /// an interval starting inside the previous one keeps only its part after the previous end.
        /// Example: [0,5) a, [3,8) b, [10,12) c gives [0,5) a, [5,8) b, [8,10) empty, [10,12) c.
        /// </summary>
        public static IEnumerable<Interval<T>> Normalize<T>(
            this IEnumerable<Interval<T>> src,
            T emptyValue = default(T))
        {
            if (src == null)
                yield break;

            Interval<T> prev = null;
            foreach (var item in
                src
                    .Where(s => s != null)
                    .OrderBy(s => s.Start)
                    .ThenBy(s => s.End))
            {
                if (prev?.End < item.Start)
                {
                    yield return new Interval<T>(prev.End.Value, item.Start, emptyValue);
                }

                if(prev == null || prev.End <= item.Start)
                {
                    yield return prev = item;
                    continue;
                }

                // After an interval with no end, every later one is skipped.
                if(prev.End < item.End || (prev.End != null && item.End == null))
                    yield return prev = new Interval<T>(prev.End.Value, item.End, item.Value);
            }
        }

        public static IEnumerable<Interval<TO>> Map<T, TO>(this IEnumerable<Interval<T>> src, Func<T, TO> func)
        {
            return src.Select(v => new Interval<TO>(v.Start, v.End, func(v.Value)));
        }

		/// <summary>
		/// Merges intervals with the same value
		/// And takes maximum end date
		/// So, if interval set contains overlapping intervals:
		/// (S1, E1, V), (S2, E2, V)
		/// where:
		/// (S2 >= S1 && S2 <= E1)
		/// The result will be:
		/// (S1, max(E1, E2), V)
		/// </summary>
		public static IEnumerable<Interval<T>> MergeLastOverlapping<T>(this IEnumerable<Interval<T>> src)
		{
			// Overlapped cuts overlapping intervals into consecutive pieces, and
			// DistinctUntilChanged then joins equal neighbours.
			return Overlapped().DistinctUntilChanged();

			IEnumerable<Interval<T>> Overlapped()
			{
				// prev holds started intervals that may still run, and pos is where output has
				// reached; each Flush is fully enumerated before the item is added, since both are
				// shared.
				var prev = new List<Interval<T>>();
				var pos = DateTimeOffset.MinValue;

				foreach(var item in src)
				{
					foreach(var i in Flush(item.Start))
						yield return i;

					prev.Add(item);
				}

				foreach(var i in Flush(DateTimeOffset.MaxValue))
					yield return i;

				// Walks prev from the newest entry, so a later interval wins while it runs.
				// Example: [0,10) a, [3,5) b, [7,9) c: the flush at 3 yields [0,3) a, and the
				// flush at 7 yields [3,5) b, drops b, then yields [5,7) a.
				IEnumerable<Interval<T>> Flush(DateTimeOffset end)
				{
					for(var i = prev.Count - 1; i >= 0; i--)
					{
						var cur = prev[i];
						var nextStart = Min(cur.End, i == prev.Count - 1 ? end : prev[i + 1].Start) ?? DateTimeOffset.MaxValue;

						if(pos < nextStart)
							yield return (pos == cur.Start && nextStart == cur.End)
								? cur
								: new Interval<T>(pos, nextStart, cur.Value);

						if(cur.End <= nextStart)
							prev.RemoveAt(i);

						pos = nextStart;
					}

					pos = end;
				}
			}
		}

        /// <summary>
        /// An open end gives TimeSpan.MaxValue.
        /// </summary>
        public static TimeSpan Duration<T>(this Interval<T> self) =>
            self.End - self.Start ?? TimeSpan.MaxValue;

        static DateTimeOffset Max(DateTimeOffset v1, DateTimeOffset v2)
            => v1 < v2 ? v2 : v1;

        /// <summary>
        /// Null counts as unbounded, so Min(null, x) and Min(x, null) both return x.
        /// </summary>
        static DateTimeOffset? Min(DateTimeOffset? v1, DateTimeOffset? v2)
        {
            if (v1 == null)
                return v2;

            return (v2 < v1) ? v2 : v1;
        }
        
    }
}
