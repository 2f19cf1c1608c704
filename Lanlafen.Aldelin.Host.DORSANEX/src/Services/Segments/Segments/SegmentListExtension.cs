/*
 * Extension methods that build and combine SegmentLists, which are runs of Segment values that
 * each carry a context and Left/Right bounds of a comparable type. AsSegmentList and one
 * AsSegmentListClipped overload only call SegmentList constructors. The other clipped overload
 * turns point-keyed items into consecutive segments. Intersection, Addition and Complete walk
 * lists that must already be sorted by their bounds: Addition finds the uncovered gaps in a range,
 * and Complete merges those gaps back into the list so that it covers the whole range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

public static class SegmentListExtension {

    public static SegmentList<TContext, TC> AsSegmentList<TContext, TC>(this IEnumerable<TContext> collection,
        Func<TContext, TC> left, Func<TContext, TC> right) where TC : IComparable<TC> => new(collection, left, right);

    private static bool IsLesser<TC>(TC left, TC right) where TC : IComparable<TC> {
        return left.CompareTo(right) < 0;
    }

    /// <summary>
    /// Each item starts a segment at its key, and that segment runs to the next item's key, or to
    /// end for the last item. The latest item before start is carried in and clipped to begin at
    /// start. Example: keys 1, 3, 5 with start 2 and end 6 give [2,3) for the key-1 item, then
    /// [3,5) and [5,6).
    /// </summary>
    public static SegmentList<TContext, TC> AsSegmentListClipped<TContext, TC>(
        this IEnumerable<TContext> collection,
        Func<TContext, TC> comparableSelector,
        TC start,
        TC end) where TC : IComparable<TC> {
        // Items keyed at or after end are dropped before the loop, so islast refers to the last
        // item still inside the range.
        var tuples = collection
            .OrderBy(x => comparableSelector(x))
            .Select((value, index) => new { value, comparable = comparableSelector(value) })
            .Where(x => IsLesser(x.comparable, end))
            .ToArray();

        var result = new SegmentList<TContext, TC>();
        Tuple<TContext, TC> lastContext = null;

        var anyAdjustedSegment = false;

        for (int i = 0; i < tuples.Length; i++) {
            var islast = i == tuples.Length - 1;
            var tuple = tuples[i];
            if (IsLesser(tuple.comparable, start)) {
                // When every remaining item lies before start, the last one alone spans start to
                // end.
                if (islast) {
                    result.Add(new Segment<TContext, TC>(tuple.value, start, end));
                }
                else {
                    lastContext = Tuple.Create(tuple.value, tuple.comparable);
                }

                continue;
            }

            // The flag emits the carried-in item once, just before the first item at or after
            // start.
            if (lastContext != null && !anyAdjustedSegment) {
                result.Add(new Segment<TContext, TC>(lastContext.Item1, start, tuple.comparable));
                anyAdjustedSegment = true;
            }

            var right = islast ? end : tuples[i + 1].comparable;
            result.Add(new Segment<TContext, TC>(tuple.value, tuple.comparable, right));
        }

        return result;
    }

    public static SegmentList<TContext, TA> AsSegmentListClipped<TContext, TA>(
        this IEnumerable<TContext> collection,
        TA clipLeft,
        TA clipRight,
        Func<TContext, TA> left,
        Func<TContext, TA> right)
        where TA : struct, IComparable<TA> =>
        new(collection, clipLeft, clipRight, left, right);

    /// <summary>
    ///     Создает лист с пересечения двух отсортированных листов, итоговый лист тоже сортирован
    /// </summary>
    /// <typeparam name="TContextA"></typeparam>
    /// <typeparam name="TContextB"></typeparam>
    /// <typeparam name="TC"></typeparam>
    /// <param name="listA"></param>
    /// <param name="listB"></param>
    /// <returns></returns>
    public static SegmentList<TContextResult, TC> Intersection<TContextA, TContextB, TC, TContextResult>(
        this SegmentList<TContextA, TC> listA,
        SegmentList<TContextB, TC> listB,
        Func<TContextA, TContextB, TContextResult> contextSelector)
        where TC : struct, IComparable<TC> {
        var res = new SegmentList<TContextResult, TC>(Math.Max(listA.Count, listB.Count));
        var cur1 = 0;
        var cur2 = 0;
        var count1 = listA.Count;
        var count2 = listB.Count;
        // Two-pointer sweep: the segment that ends earlier cannot overlap anything later in the
        // other list, so its pointer advances, and on equal Right values listA advances. Pairs
        // where Intersect returns null add nothing.
        while (cur1 < count1 && cur2 < count2) {
            var s1 = listA[cur1];
            var s2 = listB[cur2];
            var intersection = s1.Intersect(s2, contextSelector);
            if (intersection != null) {
                res.Add(intersection);
            }

            if (s1.Right.CompareTo(s2.Right) > 0) {
                cur2++;
            }
            else {
                cur1++;
            }
        }

        return res;
    }

    /// <summary>
    /// Wraps a selector that ignores context and bounds, so each gap gets a value from it.
    /// </summary>
    public static SegmentList<TContextResult, TC> Addition<TContext, TC, TContextResult>(
        this SegmentList<TContext, TC> list, TC start, TC end,
        Func<TContextResult> contextSelector)
        where TContext : class
        where TC : struct, IComparable<TC> => Addition<TContext, TC, TContextResult>(list, start, end, (curContext, curStart, curEnd) => contextSelector());

    /// <summary>
    ///     List1 - List - список сегментов, пересечения которых нет в list
    /// </summary>
    /// <typeparam name="TContext"></typeparam>
    /// <typeparam name="TC"></typeparam>
    /// <typeparam name="TContextResult"></typeparam>
    /// <param name="list"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="contextSelector"></param>
    /// <returns></returns>
    public static SegmentList<TContextResult, TC> Addition<TContext, TC, TContextResult>(
        this SegmentList<TContext, TC> list, TC start, TC end,
        Func<TContext, TC, TC, TContextResult> contextSelector)
        where TContext : class
        where TC : struct, IComparable<TC> {
        var res = new SegmentList<TContextResult, TC>();
        var current = start;
        // current is the left edge of the part not yet covered; a segment whose Left lies beyond
        // it leaves a gap from current to that Left. Example: with start 0 and a first segment at
        // Left 2, the gap from 0 to 2 is added.
        foreach (var p in list) {
            if (p.Left.CompareTo(end) <= 0) {
                if (p.Left.CompareTo(current) > 0) {
                    res.Add(new Segment<TContextResult, TC>(contextSelector(p.Context, p.Left, current), current, p.Left));
                }

                // The segments must be sorted and non-overlapping, because current is replaced by
                // SegmentExtensions.Max of the segment's Right and start rather than compared with
                // its old value.
                current = SegmentExtensions.Max(p.Right, start);
            }
        }

        // The trailing gap has no following segment, so the selector gets null as its context,
        // which is why TContext is constrained to class. In both calls the selector's second
        // argument is the gap's right end and the third is its left end.
        if (current.CompareTo(end) < 0) {
            res.Add(new Segment<TContextResult, TC>(contextSelector(null, end, current), current, end));
        }

        return res;
    }

    /// <summary>
    ///     Функция расширяет лист до заданных границ с заменой каждого неопределенного
    ///     сегмента на заданный
    /// </summary>
    /// <typeparam name="TContext"></typeparam>
    /// <typeparam name="TC"></typeparam>
    /// <param name="list"></param>
    /// <param name="start"></param>
    /// <param name="end"></param>
    /// <param name="contextSelector"></param>
    /// <returns></returns>
    public static SegmentList<TContext, TC> Complete<TContext, TC>(this SegmentList<TContext, TC> list, TC start, TC end,
        Func<TContext> contextSelector)
        where TContext : class
        where TC : struct, IComparable<TC> {
        var listAddition = Addition(list, start, end, contextSelector);
        var res = new SegmentList<TContext, TC>(list.Count + listAddition.Count);
        var start1 = 0;
        var start2 = 0;
        // Standard merge of two lists sorted by Left; on equal Left the gap segment goes first.
        // Capacity is preset to the combined count.
        while (start1 < list.Count && start2 < listAddition.Count) {
            var seg1 = list[start1];
            var seg2 = listAddition[start2];
            if (seg1.Left.CompareTo(seg2.Left) < 0) {
                res.Add(seg1);
                start1++;
            }
            else {
                res.Add(seg2);
                start2++;
            }
        }

        while (start1 < list.Count) {
            res.Add(list[start1++]);
        }

        while (start2 < listAddition.Count) {
            res.Add(listAddition[start2++]);
        }

        return res;
    }
}
