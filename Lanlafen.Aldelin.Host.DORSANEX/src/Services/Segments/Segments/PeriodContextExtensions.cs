/*
 * Set operations over time-ordered sequences of PeriodContext intervals, where a null EndDate
 * means the period is open to the right and periods are half-open, so touching ends do not
 * overlap. Intersection, LeftCompletion and Attach share one merge walk: two enumerators move in
 * step, and after each pair the one whose current period ends first advances, so every overlap is
 * found only when each input is sorted by time. Addition builds the gaps between periods, and
 * Substraction combines it with Intersection. The IsIntersects and Intersect helpers at the bottom
 * decide overlap and build the overlapping piece with the contexts of both sides. Results are
 * produced lazily with yield, except in Attach, which adds contexts to the source periods and
 * returns nothing.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments
{
    public static class PeriodContextExtensions
    {
        /// <summary>
        /// Вычисление пересечений двух множеств.
        /// </summary>
        /// <param name="firstCollection"></param>
        /// <param name="secondCollection"></param>
        /// <returns></returns>
        public static IEnumerable<PeriodContext> Intersection(
            this IEnumerable<PeriodContext> firstCollection, 
            IEnumerable<PeriodContext> secondCollection)
        {
            // Both enumerators are disposed when iteration finishes or the caller stops early,
            // because using var is scoped to the iterator body.
            using var firstEnum = firstCollection.GetEnumerator();
            using var secondEnum = secondCollection.GetEnumerator();

            var firstHas = firstEnum.MoveNext();
            var secondHas = secondEnum.MoveNext();

            var firstEl = firstHas ? firstEnum.Current : null;
            var secondEl = secondHas ? secondEnum.Current : null;

            // If either sequence is empty the loop never runs and nothing is yielded.
            while (firstHas && secondHas)
            {
                // Example: first [0,10) and second [5,20) give [5,10) with the contexts of both
                // periods.
                var intersecton = Intersect(firstEl, secondEl);
                if (intersecton != null)
                {
                    yield return intersecton;
                }

                // An open first period outlasts any second one, so the second advances; when only
                // the second is open, the lifted comparison with null is false and the first
                // advances. Example: first [0,10), second [5,20): 10 > 20 is false, so the first
                // moves on and [5,20) stays to meet the next first period. Equal ends also advance
                // the first.
                if (!firstEl.EndDate.HasValue || firstEl.EndDate > secondEl.EndDate)
                {
                    secondHas = secondEnum.MoveNext();
                    if (secondHas)
                    {
                        secondEl = secondEnum.Current;
                    }
                }
                else
                {
                    firstHas = firstEnum.MoveNext();
                    if (firstHas)
                    {
                        firstEl = firstEnum.Current;
                    }
                }
            }

        }

        /// <summary>
        /// Дополнение первого множества интревалов до множества второго
        /// </summary>
        /// <param name="firstCollection"></param>
        /// <param name="secondCollection"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static IEnumerable<PeriodContext> Substraction(
            this IEnumerable<PeriodContext> firstCollection,
            IEnumerable<PeriodContext> secondCollection,
            DateTimeOffset? start = null,
            DateTimeOffset? end = null)
        {
            // Keeps the parts of the first periods that no second period covers, by intersecting
            // them with the gaps of the second sequence. Example: first [0,100), second [20,30),
            // start 0, end 100: the gaps are [0,20) and [30,100), and so is the result. With start
            // null no gap is made before the first second period, so the part of the first period
            // before it is not returned.
            return firstCollection.Intersection(secondCollection.Addition(start, end));
        }

        /// <summary>
        /// Вычисление дополнения множества интевалов до указанной области
        /// </summary>
        /// <param name="sourceCollection"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public static IEnumerable<PeriodContext> Addition(
            this IEnumerable<PeriodContext> sourceCollection,
            DateTimeOffset? start = null, 
            DateTimeOffset? end = null)
        {
            // Yields the gaps between the source periods within start..end. Example: start 0, end
            // 100, periods [10,20) and [30,40) give [0,10), [20,30), [40,100).
            using var sourceEnum = sourceCollection.GetEnumerator();

            // b marks where the next gap begins; while it is null the lifted comparisons below are
            // false and no gap is yielded.
            var b = start;
            while (sourceEnum.MoveNext())
            {
                var interval = sourceEnum.Current;
                if (b > interval.StartDate && b < interval.EndDate)
                {
                    b = interval.StartDate;
                }
                // A period ending before b lies wholly behind it and is skipped with b unchanged.
                if (b > interval.EndDate)
                {
                    continue;
                }

                if (b.HasValue)
                {
                    yield return new PeriodContext(b.Value, interval.StartDate);
                }

                // An open period sets b to null, so no gap is yielded before the next period, and
                // no tail follows if it was the last.
                b = interval.EndDate;
            }

            // The tail gap from the last end up to end, or open-ended when end is null, is added
            // only if b lies before end.
            if (b is not null && (end is null || b < end.Value))
            {   
                yield return new PeriodContext(b.Value, end);
            }
        }

        public static IEnumerable<PeriodContext> Completion(
            this IEnumerable<PeriodContext> firstCollection)
        {
            // before holds the previous period; a gap from its end to the next start is yielded
            // between each consecutive pair unless the earlier one is open. Example: [0,10),
            // [20,30) give [0,10), [10,20), [20,30).
            PeriodContext before = null;
            foreach (var interval in firstCollection)
            {
                if (before is not null && before.EndDate.HasValue)
                {
                    yield return new PeriodContext(before.EndDate.Value, interval.StartDate);
                }
                yield return interval;
                before = interval;
            }
        }

        public static IEnumerable<PeriodContext> Completion(
            this IEnumerable<PeriodContext> firstCollection, DateTimeOffset start, DateTimeOffset end)
        {
            // Fills start..end with the periods and the gaps before them. Example: start 0, end
            // 100 with [10,20) and [30, open) gives [0,10), [10,20), [20,30), [30,100).
            var before = start;
            foreach (var interval in firstCollection)
            {
                if (before < interval.StartDate)
                {
                    yield return new PeriodContext(before, interval.StartDate);
                }
                // An open period ends the walk: it is replaced by a new period closed at end when
                // it starts before end, otherwise it is yielded unchanged, and any later periods
                // are ignored.
                if (!interval.EndDate.HasValue)
                {
                    if (interval.StartDate < end)
                    {
                        yield return new PeriodContext(interval.StartDate, end);
                    }
                    else
                    {
                        yield return interval;
                    }
                    yield break;
                }
                yield return interval;
                before = interval.EndDate.Value;
            }

            // Tail gap from the last end to end; skipped when the last period already reaches it.
            if (before < end)
            {
                yield return new PeriodContext(before, end);
            }
        }

        /// <summary>
        /// Получить правые дополнения интервалов первой коллекции до интервалов второй
        /// </summary>
        /// <param name="firstCollection"></param>
        /// <param name="secondCollection"></param>
        /// <returns></returns>
        public static IEnumerable<PeriodContext> LeftCompletion(
            this IEnumerable<PeriodContext> firstCollection,
            IEnumerable<PeriodContext> secondCollection)
        {
            using var firstEnum = firstCollection.GetEnumerator();
            using var secondEnum = secondCollection.GetEnumerator();
            
            var firstHas = firstEnum.MoveNext();
            var secondHas = secondEnum.MoveNext();
            
            var firstEl = firstHas ? firstEnum.Current : null;
            var secondEl = secondHas ? secondEnum.Current : null;

            while (firstHas && secondHas)
            {
                // For each overlapping pair, yields the part of the first period before the
                // overlap, the overlap itself, and the part after it; the outer pieces carry only
                // the first period's contexts. Example: first [0,30), second [10,20) give [0,10),
                // [10,20), [20,30).
                var intersection = Intersect(firstEl, secondEl);
                if (intersection is not null)
                {
                    if (firstEl.StartDate < intersection.StartDate)
                    {
                        yield return new PeriodContext(firstEl.StartDate, intersection.StartDate, firstEl.GetContexts());
                    }
                    yield return intersection;

                    // дополнение справа
                    if (firstEl.EndDate.HasValue && firstEl.EndDate > intersection.EndDate)
                    {
                        yield return new PeriodContext(intersection.EndDate.Value, firstEl.EndDate, firstEl.GetContexts());
                    }
                }

                // An open first period outlasts everything, so only the second sequence moves on,
                // as in Intersection; an open second period lets the first advance.
                if (!firstEl.EndDate.HasValue || firstEl.EndDate > secondEl.EndDate)
                {
                    secondHas = secondEnum.MoveNext();
                    if (secondHas)
                    {
                        secondEl = secondEnum.Current;
                    }
                }
                else
                {
                    firstHas = firstEnum.MoveNext();
                    if (firstHas)
                    {
                        firstEl = firstEnum.Current;
                    }
                }
            }
        }

        public static void Attach(
            this IEnumerable<PeriodContext> sourceCollection,
            IEnumerable<PeriodContext> attachedCollection,
            PeriodContextAttachResolver resolver = null)
        {
            using var sourceEnum = sourceCollection.GetEnumerator();
            using var attachedEnum = attachedCollection.GetEnumerator();

            var sourceHas = sourceEnum.MoveNext();
            var attachedHas = attachedEnum.MoveNext();

            var sourceEl = sourceHas ? sourceEnum.Current : null;
            var attachedEl = attachedHas ? attachedEnum.Current : null;

            while (sourceHas && attachedHas)
            {
                // Each attached period that overlaps the current source period has all its
                // contexts copied into that source period.
                if (IsIntersects(sourceEl, attachedEl))
                {
                    foreach (var context in attachedEl.GetContexts())
                    {
                        var newContextKey = context.Key;
                        // Colliding keys get a growing suffix: if the source already has Shift and
                        // Shift_1, the attached Shift context gets the key Shift_2.
                        for(var exponent = 1; sourceEl.HasContext(newContextKey); exponent++)
                        {
                            newContextKey = $"{context.Key}_{exponent}";
                        }

                        if (resolver != null)
                        {
                            // With a resolver, AddContext is skipped and the resolver receives
                            // both periods, the context and the free key instead.
                            resolver.Resolve(sourceEl, attachedEl, context, newContextKey);
                            continue;
                        }
                        sourceEl.AddContext(newContextKey, context.Context);
                    }
                }

                // Same advance rule as in Intersection: the pair member that ends first moves on.
                if (!sourceEl.EndDate.HasValue || sourceEl.EndDate > attachedEl.EndDate)
                {
                    attachedHas = attachedEnum.MoveNext();
                    if (attachedHas)
                    {
                        attachedEl = attachedEnum.Current;
                    }
                }
                else
                {
                    sourceHas = sourceEnum.MoveNext();
                    if (sourceHas)
                    {
                        sourceEl = sourceEnum.Current;
                    }
                }
            }

            while (sourceHas)
            {
                sourceHas = sourceEnum.MoveNext();
                if (sourceHas)
                {
                    sourceEl = sourceEnum.Current;
                }
            }
        }

        public static IEnumerable<PeriodContext> SplitByPoints(
            this IEnumerable<PeriodContext> sourceCollection, 
            IEnumerable<DateTimeOffset> splitPoints)
        {
            // Periods and split points are walked together, both expected in ascending order; once
            // the points run out, point becomes DateTimeOffset.MaxValue.
            using var sourceEnum = sourceCollection.GetEnumerator();
            using var pointsEnum = splitPoints.GetEnumerator();
            
            var sourceHas = sourceEnum.MoveNext();
            var pointsHas = pointsEnum.MoveNext();

            var sourceEl = sourceHas ? sourceEnum.Current : null;
            var point = pointsHas ? pointsEnum.Current : DateTimeOffset.MaxValue;

            while (sourceHas && pointsHas)
            {
                // Only a point strictly inside the period splits it; a point on its start or end
                // does not.
                if (sourceEl.IsIntersects(point))
                {
                    // The first piece is yielded; if Split returns a second piece it becomes the
                    // current period so the next point can cut it again, otherwise the next source
                    // period is taken.
                    var splits = sourceEl.Split(point).ToArray();
                    yield return splits[0];
                    if (splits.Length > 1)
                    {
                        sourceEl = splits[1];
                    }
                    else
                    {
                        sourceHas = sourceEnum.MoveNext();
                        sourceEl = sourceHas ? sourceEnum.Current : null;
                    }
                    pointsHas = pointsEnum.MoveNext();
                    point = pointsHas ? pointsEnum.Current : DateTimeOffset.MaxValue;
                }
                else
                {
                    // Not inside and the period is open or ends after the point, so the point lies
                    // at or before the period start and is passed over.
                    if (!sourceEl.EndDate.HasValue || sourceEl.EndDate > point)
                    {
                        pointsHas = pointsEnum.MoveNext();
                        point = pointsHas ? pointsEnum.Current : DateTimeOffset.MaxValue;
                    }
                    else if(sourceEl.EndDate <= point)
                    {
                        // The period ends at or before the point, so no later point can fall
                        // inside it and it is yielded whole as a clone.
                        yield return (PeriodContext)sourceEl.Clone();
                        sourceHas = sourceEnum.MoveNext();
                        sourceEl = sourceHas ? sourceEnum.Current : null;
                    }
                    else
                    {
                        sourceHas = sourceEnum.MoveNext();
                        pointsHas = pointsEnum.MoveNext();

                        sourceEl = sourceHas ? sourceEnum.Current : null;
                        point = pointsHas ? pointsEnum.Current : DateTimeOffset.MaxValue;
                    }
                }
            }

            // Periods left after the points run out are yielded unsplit as clones.
            while (sourceHas)
            {
                yield return  (PeriodContext)sourceEl.Clone();
                sourceHas = sourceEnum.MoveNext();
                sourceEl = sourceHas ? sourceEnum.Current : null;
            }
        }

        #region Вспомогательные методы

        public static bool IsIntersects(
            DateTimeOffset firstStart, 
            DateTimeOffset? firstEnd, 
            DateTimeOffset secondStart, 
            DateTimeOffset? secondEnd)
        {
            // A missing end is replaced by the other period's end, so two open periods always
            // overlap. Example: [10,20) and [20,30) give 20 >= 20 on the second check and so
            // false.
            if (firstStart >= (secondEnd ?? firstEnd)) return false;
            if (secondStart >= (firstEnd ?? secondEnd)) return false;
            return true;
        }

        public static bool IsIntersects(PeriodContext first, PeriodContext second)
        {
            return IsIntersects(first.StartDate, first.EndDate, second.StartDate, second.EndDate);
        }

        public static bool IsIntersects(this PeriodContext period, DateTimeOffset point)
        {
            // True only when the point is strictly after the start and, for a closed period,
            // strictly before the end.
            if (period.StartDate >= point)
            {
                return false;
            }

            if (period.EndDate.HasValue)
            {
                if (period.EndDate.Value <= point)
                {
                    return false;
                }
            }
            return true;
        }

        public static PeriodContext Intersect(this PeriodContext first, PeriodContext second)
        {
            if (!IsIntersects(first, second))
            {
                return null;
            }

            // The overlap runs from the later start to the earlier end, where a missing end on one
            // side takes the other's end, so it is open only if both are. Contexts are merged with
            // LINQ Union, which drops items equal under the default comparer.
            var start = first.StartDate > second.StartDate ? first.StartDate : second.StartDate;
            var end = first.EndDate;
            if (end is null || end > second.EndDate)
            {
                end = second.EndDate;
            }

            return new PeriodContext(start, end, first.GetContexts().Union(second.GetContexts()));
        }

        #endregion
    }
}
