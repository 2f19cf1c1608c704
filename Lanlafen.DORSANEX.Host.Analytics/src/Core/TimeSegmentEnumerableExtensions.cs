/*
 * Sweep operators that walk two time-ordered sequences forward together, pairing segments with
 * segments or points with segments, in synchronous and asynchronous forms. Each method holds one
 * current item per input and advances whichever lies behind, so each input is read once and never
 * rewound. Segments are handled as half-open ranges from Start up to but not including End: a
 * point at End falls outside, and segments that only touch share nothing. Results come from
 * caller-supplied factories. The async variants pass their token to the async enumerator, and some
 * also check it inside the loop.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  public static class TimeSegmentEnumerableExtensions
  {
    /// <summary>
    /// Returns x on a tie. Callers pass DateTimeOffset.MaxValue for an exhausted side so that side
    /// never decides the minimum.
    /// </summary>
    private static DateTimeOffset Min(DateTimeOffset x, DateTimeOffset y) => x <= y ? x : y;

    /// <summary>
    /// Allows to get intersection of <paramref name="listA"/> and <paramref name="listB"/> lists of temporal
    /// type defined by multi timeline respond into TResult created by the <paramref name="createTC"/> parameter.
    /// </summary>
    public static async IAsyncEnumerable<TResult> IntersectAsync<TSegmentA, TSegmentB, TResult>(
      this IAsyncEnumerable<TSegmentA> listA, IEnumerable<TSegmentB> listB,
      Func<TSegmentA, TSegmentB, DateTimeOffset, DateTimeOffset, TResult> createTC,
      [EnumeratorCancellation] CancellationToken cancellationToken = default)
      where TSegmentA: struct, ITimeSegment
      where TSegmentB: struct, ITimeSegment
    {
      await using (var instance = listA.GetAsyncEnumerator(cancellationToken))
      using (var enumerator = listB.GetEnumerator()) {
        // Because && short-circuits, an empty A means B is never moved. If either input is empty,
        // nothing is yielded.
        if (await instance.MoveNextAsync() && enumerator.MoveNext()) {
          var ith = instance.Current;
          var jth = enumerator.Current;
          while (true) {
            // B is a plain IEnumerable and does not see the token, so cancellation is checked on
            // every pass and again before each synchronous MoveNext.
            cancellationToken.ThrowIfCancellationRequested();
            // ith ends at or before jth starts, so it cannot meet jth. If B is time-ordered, it
            // cannot meet any later B element either, so only A advances.
            if (ith.End <= jth.Start) {
              if (!await instance.MoveNextAsync())
                break;
              ith = instance.Current;
            }
            else if (jth.End <= ith.Start) {
              cancellationToken.ThrowIfCancellationRequested();
              if (!enumerator.MoveNext())
                break;
              jth = enumerator.Current;
            }
            else {
              // The overlap runs from the later start to the earlier end. For example, A [0,10)
              // and B [5,15) give [5,10).
              var start = ith.Start > jth.Start ? ith.Start : jth.Start;
              var end = ith.End < jth.End ? ith.End : jth.End;
              // Both disjoint tests failed, so a proper pair always has start < end. This guard
              // only drops pairs where a segment has End <= Start.
              if (start < end)
                yield return createTC(ith, jth, start, end);
              // The side that ends first advances, because the other side may still overlap the
              // next element. On a tie A moves, and jth is then dropped through the disjoint
              // branch against the new ith.
              if (ith.End <= jth.End) {
                if (!await instance.MoveNextAsync())
                  break;
                ith = instance.Current;
              }
              else {
                cancellationToken.ThrowIfCancellationRequested();
                if (!enumerator.MoveNext())
                  break;
                jth = enumerator.Current;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Allows to get intersection of <paramref name="points"/> and <paramref name="segments"/>
    /// defined by time line respond into TResult created by the <paramref name="createTC"/> parameter.
    /// </summary>
    public static IEnumerable<TResult> Intersect<TSegment, TPoint, TResult>(
      this IEnumerable<TPoint> points, IEnumerable<TSegment> segments,
      Func<TSegment, TPoint, TResult> createTC)
      where TSegment: struct, ITimeSegment
      where TPoint: struct, ITimePoint
    {
      // Each point is paired with at most one segment: the first segment reached that contains it.
      // After a match only the point cursor moves.
      using (var enumeratorSegments = segments.GetEnumerator())
      using (var enumeratorPoints = points.GetEnumerator()) {
        if (enumeratorSegments.MoveNext() && enumeratorPoints.MoveNext()) {
          var ith = enumeratorSegments.Current;
          var jth = enumeratorPoints.Current;
          while (true) {
            // The point lies before the current segment, so no later segment in start order can
            // contain it, and it is skipped.
            if (jth.Timestamp < ith.Start) {
              if (!enumeratorPoints.MoveNext())
                break;
              jth = enumeratorPoints.Current;
            }
            else if (jth.Timestamp >= ith.End) {
              if (!enumeratorSegments.MoveNext())
                break;
              ith = enumeratorSegments.Current;
            }
            else {
              // The segment is kept, because the next point may fall inside it too.
              yield return createTC(ith, jth);
              if (!enumeratorPoints.MoveNext())
                break;
              jth = enumeratorPoints.Current;
            }
          }
        }
      }
    }

    /// <summary>
    /// Allows to get intersection of <paramref name="points"/> and <paramref name="segments"/> defined by time line respond into TResult created by the <paramref name="createTC"/> parameter.
    /// </summary>
    public static async IAsyncEnumerable<TResult> IntersectAsync<TSegment, TPoint, TResult>(
      this IAsyncEnumerable<TPoint> points, IEnumerable<TSegment> segments,
      Func<TSegment, TPoint, TResult> createTC,
      [EnumeratorCancellation] CancellationToken cancellationToken = default)
      where TSegment: struct, ITimeSegment
      where TPoint: struct, ITimePoint
    {
      await using (var enumeratorPoints = points.GetAsyncEnumerator(cancellationToken))
      using (var enumeratorSegments = segments.GetEnumerator()) {
        // Segments are moved first. If there are none, the async points sequence is never awaited.
        if (enumeratorSegments.MoveNext() && await enumeratorPoints.MoveNextAsync()) {
          var ith = enumeratorSegments.Current;
          var jth = enumeratorPoints.Current;
          while (true) {
            if (jth.Timestamp < ith.Start) {
              if (!await enumeratorPoints.MoveNextAsync())
                break;
              jth = enumeratorPoints.Current;
            }
            else if (jth.Timestamp >= ith.End) {
              if (!enumeratorSegments.MoveNext())
                break;
              ith = enumeratorSegments.Current;
            }
            else {
              yield return createTC(ith, jth);
              if (!await enumeratorPoints.MoveNextAsync())
                break;
              jth = enumeratorPoints.Current;
            }
          }
        }
      }
    }

    /// <summary>
    /// Allows to get overlay of <paramref name="segments"/>
    /// defined by time line respond into TResult created by the <paramref name="createResult"/> parameter.
    /// </summary>
    public static async IAsyncEnumerable<TResult> OverlayByAsync<TSegment, TPoint, TResult>(
      this IEnumerable<TSegment> segments, IAsyncEnumerable<TPoint> points,
      Func<TSegment, IEnumerable<TPoint>, TResult> createResult,
      [EnumeratorCancellation] CancellationToken cancellationToken = default)
      where TSegment: struct, ITimeSegment
      where TPoint: struct, ITimePoint
    {
      // One result is yielded per segment, in segment order, even when its group is empty. Points
      // are consumed as the sweep passes them, so a point read while filling one segment's group
      // is not offered to later segments.
      using (var enumeratorSegments = segments.GetEnumerator())
      await using (var enumeratorPoints = points.GetAsyncEnumerator(cancellationToken))
      {
        if (enumeratorSegments.MoveNext())
        {
          var movedPoint = await enumeratorPoints.MoveNextAsync();
          // default(TPoint) only fills the variable once the points run out. Every loop tests
          // movedPoint before reading Timestamp.
          TPoint point = !movedPoint ? default(TPoint) : enumeratorPoints.Current;
          do
          {
            var segment = enumeratorSegments.Current;
            var start = segment.Start;
            var end = segment.End;

            // Points before the segment start are discarded for good.
            while (movedPoint && point.Timestamp < start)
            {
              movedPoint = await enumeratorPoints.MoveNextAsync();
              point = !movedPoint ? default(TPoint) : enumeratorPoints.Current;
            }
            // A new list is built for every segment, so createResult may keep the group it
            // receives.
            List<TPoint> group = new List<TPoint>();
            // The point that stops this loop, at or after end, stays current and is the first one
            // tested for the next segment.
            while (movedPoint && point.Timestamp < end)
            {
              // After the skip loop the first point is already at or after start. This test drops
              // later points that arrive out of order below start.
              if (point.Timestamp >= start)
                group.Add(point);
              movedPoint = await enumeratorPoints.MoveNextAsync();
              point = !movedPoint ? default(TPoint) : enumeratorPoints.Current;
            }

            yield return createResult(segment, group);
          } while (enumeratorSegments.MoveNext());
        }
      }
    }
    /// <summary>
    /// Allows to get overlay of segments
    /// defined by time line respond into TResult created by the <paramref name="createC"/> parameter.
    /// </summary>
    public static IEnumerable<TResult> OverlayBy<TSegmentA, TSegmentB, TResult>(
      this IEnumerable<TSegmentA> listA, IEnumerable<TSegmentB> listB,
      Func<TSegmentA?, TSegmentB?, DateTimeOffset, DateTimeOffset, TResult> createC)
      where TSegmentA: struct, ITimeSegment
      where TSegmentB: struct, ITimeSegment
    {
      // The timeline is split at every Start and End of both inputs. Each piece is yielded with
      // the A and B segments active over it (either may be null), and spans where neither is
      // active are left out. Example: A [0,10) and B [5,15) give (A,null,0,5), (A,B,5,10) and
      // (null,B,10,15).
      using (var instance = listA.GetEnumerator())
      using (var enumerator = listB.GetEnumerator()) {
        var moveOnA = instance.MoveNext();
        var moveOnB = enumerator.MoveNext();
        TSegmentA? aFocusList = null;
        TSegmentB? bFocusList = null;
        // The sweep position begins at the earliest first start. With both inputs empty it is
        // MaxValue and the loop never runs.
        var start = Min(
          moveOnA ? instance.Current.Start : DateTimeOffset.MaxValue,
          moveOnB ? enumerator.Current.Start : DateTimeOffset.MaxValue);
        // The loop goes on while a segment is active or either input still has a pending segment.
        while (aFocusList.HasValue | bFocusList.HasValue | moveOnA | moveOnB) {
          // A pending segment becomes active only when its Start equals the sweep position. This
          // is why start is only ever set to an End or to a next Start.
          if (!aFocusList.HasValue & moveOnA)
            if (instance.Current.Start == start) {
              aFocusList = instance.Current;
              moveOnA = instance.MoveNext();
            }
          if (!bFocusList.HasValue & moveOnB)
            if (enumerator.Current.Start == start) {
              bFocusList = enumerator.Current;
              moveOnB = enumerator.MoveNext();
            }
          // The next boundary is the nearest of three kinds: an active segment's End, a pending
          // segment's Start, or MaxValue for a side with neither.
          var end = Min(
            aFocusList.HasValue ? aFocusList.Value.End : moveOnA ? instance.Current.Start : DateTimeOffset.MaxValue,
            bFocusList.HasValue ? bFocusList.Value.End : moveOnB ? enumerator.Current.Start : DateTimeOffset.MaxValue);
          // Activating a segment with End <= Start gives an empty piece, which is skipped.
          if (start < end)
            yield return createC(aFocusList, bFocusList, start, end);
          start = end;
          // An active segment is released once the sweep reaches its End. Its replacement is taken
          // on the next pass.
          if (aFocusList.HasValue) {
            if (start >= aFocusList.Value.End)
              aFocusList = null;
          }
          if (bFocusList.HasValue) {
            if (start >= bFocusList.Value.End)
              bFocusList = null;
          }
          // With nothing active, start jumps to the next pending Start. Without this, a gap would
          // be yielded as a piece with both sides null. For example, A [0,5) and B [8,10) would
          // give (null,null,5,8).
          if (!aFocusList.HasValue && !bFocusList.HasValue && (moveOnA | moveOnB)) {
            var minimum = 
              Min(moveOnA ? instance.Current.Start : DateTimeOffset.MaxValue,
                moveOnB ? enumerator.Current.Start : DateTimeOffset.MaxValue);
            if (start < minimum)
              start = minimum;
          }
        }
      }
    }
    /// <summary>
    /// Allows to get overlay of segments
    /// defined by time line respond into TResult created by the <paramref name="createC"/> parameter.
    /// </summary>
    public static async IAsyncEnumerable<TResult> OverlayByAsync<TSegmentA, TSegmentB, TResult>(
      this IAsyncEnumerable<TSegmentA> listA, IEnumerable<TSegmentB> listB,
      Func<TSegmentA?, TSegmentB?, DateTimeOffset, DateTimeOffset, TResult> createC,
      [EnumeratorCancellation] CancellationToken cancellationToken = default)
      where TSegmentA: struct, ITimeSegment
      where TSegmentB: struct, ITimeSegment
    {
      await using (var instance = listA.GetAsyncEnumerator(cancellationToken))
      using (var enumerator = listB.GetEnumerator()) {
        var moveOnA = await instance.MoveNextAsync();
        var moveOnB = enumerator.MoveNext();
        TSegmentA? aFocusList = null;
        TSegmentB? bFocusList = null;
        var start = Min(moveOnA ? instance.Current.Start : DateTimeOffset.MaxValue,
          moveOnB ? enumerator.Current.Start : DateTimeOffset.MaxValue);
        while (aFocusList.HasValue | bFocusList.HasValue | moveOnA | moveOnB) {
          // Cancellation is checked on every pass, and again before the synchronous MoveNext on B,
          // which does not see the token.
          cancellationToken.ThrowIfCancellationRequested();
          if (!aFocusList.HasValue & moveOnA) {
            var currentSegment = instance.Current;
            if (currentSegment.Start == start) {
              aFocusList = instance.Current;
              moveOnA = await instance.MoveNextAsync();
            }
          }
          if (!bFocusList.HasValue & moveOnB) {
            var currentSegment = enumerator.Current;
            if (currentSegment.Start == start) {
              cancellationToken.ThrowIfCancellationRequested();
              bFocusList = enumerator.Current;
              moveOnB = enumerator.MoveNext();
            }
          }
          var end = Min(
            aFocusList.HasValue ? aFocusList.Value.End : moveOnA ? instance.Current.Start : DateTimeOffset.MaxValue,
            bFocusList.HasValue ? bFocusList.Value.End : moveOnB ? enumerator.Current.Start : DateTimeOffset.MaxValue);
          if (start < end)
            yield return createC(aFocusList, bFocusList, start, end);
          start = end;
          if (aFocusList.HasValue) {
            if (start >= aFocusList.Value.End)
              aFocusList = null;
          }
          if (bFocusList.HasValue) {
            if (start >= bFocusList.Value.End)
              bFocusList = null;
          }
          if (!aFocusList.HasValue && !bFocusList.HasValue && (moveOnA | moveOnB)) {
            var minimum = 
              Min(moveOnA ? instance.Current.Start : DateTimeOffset.MaxValue,
                moveOnB ? enumerator.Current.Start : DateTimeOffset.MaxValue);
            if (start < minimum)
              start = minimum;
          }
        }
      }
    }
  }
}
