/*
 * Extension methods that wrap lists as segment lists through boundary accessor delegates, and set
 * operations on them. Addition returns the gaps between segments inside given bounds, and
 * Intersect clips one list's segments against another's. Clip and Exclude are built from those
 * two, so Clip relies on Intersect even though Intersect is marked obsolete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public static class SegmentListExtension
{
    public static ReadonlySegmentList<T, TC> AsReadonlySegmentList<T, TC>(this IList<T> list, Func<T, TC> getLeft, Func<T, TC> getRight)
        where TC : IComparable<TC> =>
        new(list, getLeft, getRight);

    public static MutableSegmentList<T, TC> AsMutableSegmentList<T, TC>(
        this IList<T> list,
        Func<T, TC> getLeft,
        Func<T, TC> getRight,
        Action<T, TC> setLeft,
        Action<T, TC> setRight,
        Func<T, T> clone) where T : class
                          where TC : IComparable<TC> =>
        new(list, getLeft, getRight, setLeft, setRight, clone);

    /// <summary>
    /// Clones are new Segment instances with the same bounds, so clipping changes copies rather
    /// than the input.
    /// </summary>
    public static MutableSegmentList<Segment<TC>, TC> AsMutableSegmentList<TC>(this IList<Segment<TC>> list)
        where TC : IComparable<TC> =>
        AsMutableSegmentList(
            list,
            x => x.Left,
            x => x.Right,
            (x, left) => x.Left = left,
            (x, right) => x.Right = right,
            x => new Segment<TC>(x.Left, x.Right));

    /// <summary>
    /// Clones come from the DTO's own Clone method.
    /// </summary>
    public static MutableSegmentList<StartedMaintenancePeriodDto, DateTimeOffset> AsMutableSegmentList(
        this IList<StartedMaintenancePeriodDto> list) =>
        new MutableSegmentList<StartedMaintenancePeriodDto, DateTimeOffset>(
            list,
            x => x.StartTime,
            x => x.EndTime,
            (x, left) => x.StartTime = left,
            (x, right) => x.EndTime = right,
            x => (StartedMaintenancePeriodDto)x.Clone());

    /// <summary>
    /// Returns the gaps between consecutive segments, plus the uncovered parts at each boundary.
    /// Example: [1,3],[5,7] within 0..10 gives [0,1],[3,5],[7,10]. The list must not be empty,
    /// since the first element is read directly, and segments are taken in list order, so touching
    /// segments give a zero-length gap.
    /// </summary>
    public static IList<Segment<TC>> Addition<T, TC>(this ReadonlySegmentList<T, TC> list, TC leftBoundary, TC rightBoundary)
        where T : class
        where TC : IComparable<TC>
    {
        var result = new List<Segment<TC>>(list.Count);

        if (list.GetLeft(list[0]).CompareTo(leftBoundary) > 0)
        {
            result.Add(new Segment<TC>(leftBoundary, list.GetLeft(list[0])));
        }

        for (int i = 0; i < list.Count - 1; i++)
        {
            result.Add(new Segment<TC>(list.GetRight(list[i]), list.GetLeft(list[i + 1])));
        }

        if (list.GetRight(list[list.Count - 1]).CompareTo(rightBoundary) < 0)
        {
            result.Add(new Segment<TC>(list.GetRight(list[list.Count - 1]), rightBoundary));
        }

        return result;
    }

    [Obsolete("Крайне непроизводительно; следует использовать Services/Segments/Segments/SegmentListExtension")]
    public static MutableSegmentList<TB, TC> Intersect<TA, TB, TC>(
        this ReadonlySegmentList<TA, TC> listA,
        MutableSegmentList<TB, TC> listB)
        where TA : class
        where TB : class
        where TC : IComparable<TC>
    {
        var result = new List<TB>(listB.Count);

        foreach (var itemA in listA)
        {
            var a1 = listA.GetLeft(itemA);
            var a2 = listA.GetRight(itemA);

            foreach (var itemB in listB)
            {
                var b1 = listB.GetLeft(itemB);
                var b2 = listB.GetRight(itemB);

                // B starts at or before A and ends inside A: a clone is kept with its left end
                // moved to A's start. Example: A=[2,8], B=[0,5] gives [2,5]. A B that ends exactly
                // at A's start yields a zero-length segment.
                if (b1.CompareTo(a1) <= 0 && b2.CompareTo(a1) >= 0 && b2.CompareTo(a2) <= 0)
                {
                    var item = listB.Clone(itemB);
                    listB.SetLeft(item, a1);
                    result.Add(item);
                }
                else if (a1.CompareTo(b1) <= 0 && a2.CompareTo(b1) >= 0 && a2.CompareTo(b2) <= 0)
                {
                    var item = listB.Clone(itemB);
                    listB.SetRight(item, a2);
                    result.Add(item);
                }
                else if (a1.CompareTo(b1) <= 0 && a2.CompareTo(b2) >= 0)
                {
                    result.Add(itemB);
                }
                else if (a1.CompareTo(b1) >= 0 && a2.CompareTo(b2) <= 0)
                {
                    var item = listB.Clone(itemB);
                    listB.SetLeft(item, a1);
                    listB.SetRight(item, a2);
                    result.Add(item);
                }
            }
        }

        // The result carries listB's accessors and clone function, so it can be chained into
        // further operations.
        return result.AsMutableSegmentList(listB.GetLeft, listB.GetRight, listB.SetLeft, listB.SetRight, listB.Clone);
    }

    public static MutableSegmentList<T, TC> Clip<T, TC>(
        this MutableSegmentList<T, TC> list, TC leftBoundary, TC rightBoundary)
        where T : class
        where TC : IComparable<TC>
    {
        if (list.Count == 0)
        {
            return list;
        }

        // Intersecting with a single boundary segment keeps only the parts of each segment inside
        // the bounds.
        var boundaryList = new List<Segment<TC>> { new(leftBoundary, rightBoundary) }.AsMutableSegmentList();

        return boundaryList.Intersect(list);
    }

    public static MutableSegmentList<TA, TC> Exclude<TA, TB, TC>(
        this MutableSegmentList<TA, TC> listB,
        ReadonlySegmentList<TB, TC> listA)
        where TA : class
        where TB : class
        where TC : IComparable<TC>
    {
        if (listB.Count == 0 || listA.Count == 0)
        {
            return listB;
        }

        // Takes the first and last elements as the outer extent of both lists, so it relies on
        // each list being ordered.
        var a1 = listA.GetLeft(listA.First());
        var b1 = listB.GetLeft(listB.First());
        var minLeft = a1.CompareTo(b1) <= 0 ? a1 : b1;
        var a2 = listA.GetRight(listA.Last());
        var b2 = listB.GetRight(listB.Last());
        var maxRight = a2.CompareTo(b2) >= 0 ? a2 : b2;

        // The gaps of A over the combined span, intersected with B, are the parts of B not covered
        // by A. Example: B=[0,10], A=[3,5] gives gaps [0,3],[5,10], which become two clones of B.
        return listA.Addition(minLeft, maxRight).AsMutableSegmentList().Intersect(listB);
    }
}
