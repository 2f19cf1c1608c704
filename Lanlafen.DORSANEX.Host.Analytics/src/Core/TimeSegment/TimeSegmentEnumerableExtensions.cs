using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Core.TimeSegment;

/// <summary>
/// Extensions for <see cref="IEnumerable{TimeSegment}" />.
/// </summary>
public static class TimeSegmentEnumerableExtensions
{
    /// <summary>
    /// Merges two ordered lists using segment intersection.
    /// </summary>
    /// <typeparam name="TA">The type of time segment in the first list.</typeparam>
    /// <typeparam name="TB">The type of time segment in the second list.</typeparam>
    /// <typeparam name="TC">The type of time segment in the resulting list.</typeparam>
    /// <param name="listA">The first ordered list of time segments.</param>
    /// <param name="listB">The second ordered list of time segments.</param>
    /// <param name="createTC">A function to create a time segment of type <typeparamref name="TC" /> from segments of type
    /// <typeparamref name="TA" /> and <typeparamref name="TB" />.</param>
    /// <returns>A merged list of time segments.</returns>
    public static IEnumerable<TC> Intersect<TA, TB, TC>(this IEnumerable<TA> listA,
        IEnumerable<TB> listB,
        Func<TA, TB, DateTimeOffset, DateTimeOffset, TC> createTC)
        where TA : struct, ITimeSegment
        where TB : struct, ITimeSegment
    {
        // Both inputs must be sorted by Start and free of overlaps within a list; the sweep never
        // looks back, so an out-of-order segment can lose its intersections.
        using var aEn = listA.GetEnumerator();
        using var bEn = listB.GetEnumerator();
        if (!aEn.MoveNext())
            yield break;
        if (!bEn.MoveNext())
            yield break;
        var a = aEn.Current;
        var b = bEn.Current;
        while (true)
        {
            // Half-open segments: when one ends exactly where the other starts they share no time
            // and nothing is emitted.
            if (a.End <= b.Start)
            {
                if (!aEn.MoveNext())
                    break;
                a = aEn.Current;
                continue;
            }

            if (b.End <= a.Start)
            {
                if (!bEn.MoveNext())
                    break;
                b = bEn.Current;
                continue;
            }

            var start = a.Start > b.Start ? a.Start : b.Start;
            var end = a.End < b.End ? a.End : b.End;
            // A zero-length segment in either input gives start equal to end, so no empty pieces
            // are produced.
            if (start < end)
                yield return createTC(a, b, start, end);
            // The segment that ends first cannot overlap anything later in the other list; on a
            // tie A advances and B is kept. Example: A [1,5), B [3,9) yields [3,5), then A moves
            // on.
            if (a.End <= b.End)
            {
                if (!aEn.MoveNext())
                    break;
                a = aEn.Current;
            }
            else
            {
                if (!bEn.MoveNext())
                    break;
                b = bEn.Current;
            }
        }
    }

    /// <summary>
    /// Overlays the first list of time segments with one or more segments from the second list.
    /// </summary>
    /// <typeparam name="TA">The type of the time segments in the first list.</typeparam>
    /// <typeparam name="TB">The type of the time segments in the second list.</typeparam>
    /// <typeparam name="TC">The type of the time segments in the output list.</typeparam>
    /// <param name="listA">The first list of time segments to be overlayed.</param>
    /// <param name="listB">The list of time segments to overlay.</param>
    /// <param name="createC">A function that creates a new time segment based on the overlapping segment from the first list and the overlapping segment from the second list.</param>
    /// <returns>An enumerable of the overlayed time segments.</returns>
    public static IEnumerable<TC> OverlayBy<TA, TB, TC>(this IEnumerable<TA> listA,
        IEnumerable<TB> listB,
        Func<TA?, TB?, DateTimeOffset, DateTimeOffset, TC> createC)
        where TA : struct, ITimeSegment
        where TB : struct, ITimeSegment
    {
        using var aEnumerator = listA.GetEnumerator();
        using var bEnumerator = listB.GetEnumerator();
        var aMove = aEnumerator.MoveNext();
        var bMove = bEnumerator.MoveNext();
        TA? currentA = null;
        TB? currentB = null;
        // The sweep starts at the earliest Start of either list; with both lists empty it is
        // MaxValue and the loop below never runs.
        var prevEnd = Min(aMove ? aEnumerator.Current.Start : DateTimeOffset.MaxValue,
            bMove ? bEnumerator.Current.Start : DateTimeOffset.MaxValue);
        while (currentA is not null || currentB is not null ||aMove || bMove)
        {
            // A segment is picked up only when the sweep reaches its exact Start, so inputs must
            // be sorted and non-overlapping within each list.
            if (currentA is null && aMove)
                if (aEnumerator.Current.Start == prevEnd)
                {
                    currentA = aEnumerator.Current;
                    aMove = aEnumerator.MoveNext();
                }

            if (currentB is null && bMove)
                if (bEnumerator.Current.Start == prevEnd)
                {
                    currentB = bEnumerator.Current;
                    bMove = bEnumerator.MoveNext();
                }
            // The next cut is the nearest boundary: the end of an open segment or the start of the
            // next pending one. Example: A [1,5), B [3,9) gives [1,3) A only, [3,5) both, [5,9) B
            // only.
            var nextStart = Min(currentA?.End ?? (aMove ? aEnumerator.Current.Start : DateTimeOffset.MaxValue),
                currentB?.End ?? (bMove ? bEnumerator.Current.Start : DateTimeOffset.MaxValue));
            if (prevEnd < nextStart)
            {
                yield return createC(currentA, currentB, prevEnd, nextStart);
            }

            prevEnd = nextStart;
            if (currentA is not null && prevEnd >= currentA.Value.End)
                currentA = null;
            if (currentB is not null && prevEnd >= currentB.Value.End)
                currentB = null;
            // Gaps where neither list covers time are skipped, not emitted as pieces with both
            // sides null.
            if (currentA is null && currentB is null && (aMove || bMove))
            {
                var next = Min(aMove ? aEnumerator.Current.Start : DateTimeOffset.MaxValue,
                    bMove ? bEnumerator.Current.Start : DateTimeOffset.MaxValue);

                if (prevEnd < next)
                {
                    prevEnd = next;
                }
            }
        }
    }

    private static DateTimeOffset Min(DateTimeOffset x, DateTimeOffset y) => x <= y ? x : y;
}
