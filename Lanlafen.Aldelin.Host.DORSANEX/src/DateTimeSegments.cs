/*
 * Keeps a set of date-time ranges merged so that no two stored ranges intersect, and builds new
 * sets from it. Add merges every incoming range with the stored ranges it touches, and Exclude
 * cuts ranges out. GetUnionRanges returns them sorted by start, and Addition and Intersection walk
 * that sorted order to produce new sets. The stored list is not kept sorted, so any code that
 * needs order must go through GetUnionRanges and not through enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DateTimeSegments : IEnumerable<DateTimeSegment>
    {
        private readonly List<DateTimeSegment> unionTimeRanges = new List<DateTimeSegment>();

        /// <summary>
        /// Yields ranges in list order, which is not start order: a merge in Add appends the merged
        /// range at the end.
        /// </summary>
        public IEnumerator<DateTimeSegment> GetEnumerator()
        {
            return unionTimeRanges.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public DateTimeSegments()
        {
        }

        /// <summary>
        /// Each range is copied with new, so the new set never holds the source's segment
        /// instances, and Add may later pass them to Union.
        /// </summary>
        public DateTimeSegments(DateTimeSegments originalSegments)
        {
            foreach (var segment in originalSegments.GetUnionRanges())
            {
                Add(new DateTimeSegment(segment));
            }
        }

        public DateTimeSegments(IEnumerable<DateTimeSegment> originalSegments)
        {
            foreach (var segment in originalSegments)
            {
                Add(new DateTimeSegment(segment));
            }
        }

        public void AddRange(IEnumerable<DateTimeSegment> segments)
        {
            foreach (var s in segments)
            {
                Add(s);
            }
        }

        /// <summary>
        /// Null is ignored. Whether ranges that only touch are merged depends on IsIntersect.
        /// </summary>
        public void Add(DateTimeSegment segment)
        {
            if (segment == null)
            {
                return;
            }

            // These are the stored ranges that intersect the incoming one.
            var sames = unionTimeRanges.Where(r => r.IsIntersect(segment)).ToArray();
            switch (sames.Length)
            {
                case 0:
                    unionTimeRanges.Add(segment);
                    break;
                // Exactly one overlap: the stored range is combined with the new one through
                // Union, and no entry is added.
                case 1:
                    sames[0].Union(segment);
                    break;
                // Several overlaps collapse into one range. For example, stored [1,3] and [5,7]
                // plus [2,6] leave only [1,7].
                default:
                    unionTimeRanges.Add(new DateTimeSegment(segment.StartDate.Min(sames.Min(r => r.StartDate)), segment.EndDate.Max(sames.Max(r => r.EndDate))));
                    foreach (var r in sames)
                    {
                        unionTimeRanges.Remove(r);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the parts of segment that no stored range covers, walking the ranges in start
        /// order. For example, segment [2,10] with stored [3,4] and [6,7] gives [2,3], [4,6] and
        /// [7,10]. An empty set gives the whole segment when its start is before its end.
        /// </summary>
        public DateTimeSegments Addition(DateTimeSegment segment)
        {
            var result = new DateTimeSegments();

            var prevStartDateWorkPeriod = segment.StartDate;
            DateTimeSegment prevRangeOfWorkPeriod = null;

            foreach (var rangeOfWorkPeriod in GetUnionRanges().ToList())
            {
                prevRangeOfWorkPeriod = rangeOfWorkPeriod;

                if (prevStartDateWorkPeriod < prevRangeOfWorkPeriod.StartDate)
                {
                    result.Add(new DateTimeSegment(prevStartDateWorkPeriod, prevRangeOfWorkPeriod.StartDate));
                }

                prevStartDateWorkPeriod = prevRangeOfWorkPeriod.EndDate;
            }

            // With no stored ranges, the tail check runs from the segment's own start.
            var prevEndDateWorkPeriod = prevRangeOfWorkPeriod == null ? segment.StartDate : prevRangeOfWorkPeriod.EndDate;

            if (prevEndDateWorkPeriod < segment.EndDate)
            {
                result.Add(new DateTimeSegment(prevEndDateWorkPeriod, segment.EndDate));
            }

            return result;
        }

        public bool Any() => unionTimeRanges.Any();

        public void Exclude(IEnumerable<DateTimeSegment> segments)
        {
            foreach (var s in segments)
            {
                Exclude(s);
            }
        }

        /// <summary>
        /// Cuts segment out of every stored range it meets, editing the list in place while
        /// indexing it.
        /// </summary>
        public void Exclude(DateTimeSegment segment)
        {
            for (var i = 0; i < unionTimeRanges.Count; i++)
            {
                var t = unionTimeRanges[i];
                if (!t.IsIntersect(segment))
                {
                    continue;
                }

                // The range strictly contains segment, so it splits in two. For example, [1,10]
                // minus [3,5] gives [1,3] and [5,10]. Then i++ steps over the second piece.
                if (t.StartDate < segment.StartDate && t.EndDate > segment.EndDate)
                {
                    unionTimeRanges.RemoveAt(i);
                    unionTimeRanges.Insert(i, new DateTimeSegment(t.StartDate, segment.StartDate));
                    unionTimeRanges.Insert(i + 1, new DateTimeSegment(segment.EndDate, t.EndDate));
                    i++;
                }
                else if (segment.StartDate <= t.StartDate && segment.EndDate >= t.EndDate)
                {
                    unionTimeRanges.RemoveAt(i);
                    i--;
                }
                else
                {
                    DateTimeOffset start;
                    DateTimeOffset end;
                    if (t.StartDate < segment.StartDate)
                    {
                        start = t.StartDate;
                        end = segment.StartDate;
                    }
                    else
                    {
                        start = segment.EndDate;
                        end = t.EndDate;
                    }

                    unionTimeRanges.RemoveAt(i);
                    unionTimeRanges.Insert(i, new DateTimeSegment(start, end));
                }
            }
        }

        public DateTimeSegment[] GetUnionRanges()
        {
            return unionTimeRanges.OrderBy(r => r.StartDate).ToArray();
        }

        /// <summary>
        /// A two-pointer walk over both sorted arrays, which relies on each side's ranges being
        /// disjoint. Whichever range ends first is advanced. For example, [1,5] and [6,9] against
        /// [4,7] give [4,5], then [6,7].
        /// </summary>
        public DateTimeSegments Intersection(DateTimeSegments segments)
        {
            var result = new DateTimeSegments();
            var first = GetUnionRanges();
            var second = segments.GetUnionRanges();
            var i = 0;
            var j = 0;

            while (i < first.Length && j < second.Length)
            {
                var fr = first[i];
                var sr = second[j];

                if (fr.IsIntersect(sr))
                {
                    result.Add(fr.Intersect(sr, true));

                    if (fr.EndDate > sr.EndDate)
                    {
                        j++;
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    if (fr.EndDate > sr.EndDate)
                    {
                        j++;
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Wraps segment in a one-range set, copied by the constructor.
        /// </summary>
        public DateTimeSegments Intersection(DateTimeSegment segment)
        {
            var dateSegments = new DateTimeSegments(new[] { segment });
            return this.Intersection(dateSegments);
        }

        /// <summary>
        /// Overlapping input was merged on Add, so shared time counts once in the total.
        /// </summary>
        public TimeSpan GetTotalDuration() => unionTimeRanges.Sum(c => c.Duration);
    }
}
