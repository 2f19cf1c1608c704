/*
 * Splits an analysis range into consecutive subperiods of a chosen step and, on request, builds an
 * earlier range to compare it with. GetAnalyticPeriods picks the earlier range through
 * GetPreviousPeriod, then passes each range to GetAnalyticSubperiods. That method uses a per-step
 * strategy from the shared static table: Init aligns a time to a step boundary and Increment moves
 * one step forward. Subperiods are produced lazily, so the splitting runs, and an unknown step
 * throws, only when a period's Subperiods is enumerated.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Analytics.Core
{
  public class AnalyticPeriodHelper
  {
    /// <summary>
    /// Quarter shares the month alignment, and the fifteen- and five-minute steps share the minute
    /// alignment. Their steps therefore count from the aligned month or minute of from, not from
    /// fixed quarter or clock marks.
    /// </summary>
    private static readonly Dictionary<AnalyticSubperiodType, PeriodStrategy> periodStrategies = new() {
        [AnalyticSubperiodType.Hour] = new(
            Init: x => x.StartOfHour(),
            Increment: x => x.AddHours(1)),
        [AnalyticSubperiodType.Day] = new(
            Init: x => x.StartOfDay(),
            Increment: x => x.AddDays(1)),
        [AnalyticSubperiodType.Minute] = new(
            Init: x => x.StartOfMinute(),
            Increment: x => x.AddMinutes(1)),
        [AnalyticSubperiodType.Month] = new(
            Init: x => x.StartOfMonth(),
            Increment: x => x.AddMonths(1)),
        [AnalyticSubperiodType.Week] = new(
            Init: x => x.StartOfWeek(),
            Increment: x => x.AddDays(7)),
        [AnalyticSubperiodType.Quarter] = new(
            Init: x => x.StartOfMonth(),
            Increment: x => x.AddMonths(3)),
        [AnalyticSubperiodType.FifteenMinutes] = new(
            Init: x => x.StartOfMinute(),
            Increment: x => x.AddMinutes(15)),
        [AnalyticSubperiodType.FiveMinutes] = new(
            Init: x => x.StartOfMinute(),
            Increment: x => x.AddMinutes(5))
    };

    /// <summary>
    /// Init is expected to map a time to the step boundary at or before it, and Increment gives the
    /// boundary one step later.
    /// </summary>
    private readonly record struct PeriodStrategy(
        Func<DateTimeOffset, DateTimeOffset> Init,
        Func<DateTimeOffset, DateTimeOffset> Increment);

    /// <summary>
    /// Gap in hours below which the remaining span is dropped: 0.01 h is 36 seconds, so a tail
    /// shorter than that gets no subperiod.
    /// </summary>
    private const double Delta = 0.01;

    /// <summary>
    /// An AnalyticSubperiodType missing from the table throws InvalidOperationException instead of
    /// falling back to a default.
    /// </summary>
    private static PeriodStrategy GetPeriodStrategy(AnalyticSubperiodType stepPeriod)
      => periodStrategies.TryGetValue(stepPeriod, out var strategy)
        ? strategy
        : throw new InvalidOperationException($"Invalid step period: {stepPeriod}");

    /// <summary>
    /// The returned range always ends at from. Its length comes from the filter type, except for a
    /// null filter, which uses to, and the last-N cases, which use lastNCount.
    /// </summary>
    private static TimeSegment GetPreviousPeriod(DateTimeOffset from, DateTimeOffset to, FilterPeriodType? periodType, int lastNCount)
    {
      // Null is a custom run of days (CustomDays/OtherDays in the version this was written for,
      // which this host's FilterPeriodType doesn't have): the same length immediately before, e.g.
      // 3–10 March gives 24 February–3 March.
      if (periodType is null)
        return new TimeSegment(from - (to - from), from);
      if (periodType.HasValue) {
        switch (periodType.Value) {
          // CustomPeriod goes back one calendar month, however long the custom range is.
          case FilterPeriodType.CustomPeriod:
          case FilterPeriodType.CurrentMonth:
            return new TimeSegment(from.AddMonths(-1), from);
          case FilterPeriodType.Yesterday:
            // The preceding day, ending at from.
            return new TimeSegment(from.AddDays(-1), from);
          case FilterPeriodType.CurrentWeek:
          case FilterPeriodType.Week:
            return new TimeSegment(from.AddDays(-7), from);
          case FilterPeriodType.Today:
          case FilterPeriodType.Day:
            return new TimeSegment(from.AddDays(-1), from);
          case FilterPeriodType.LastNDays:
            // The N units right before from, N being the length of the current range.
            return new TimeSegment(from.AddDays(-lastNCount), from);
          case FilterPeriodType.LastNHours:
            return new TimeSegment(from.AddHours(-lastNCount), from);
          case FilterPeriodType.LastNMinutes:
            return new TimeSegment(from.AddMinutes(-lastNCount), from);
        }
      }
      // Any other filter type gives a zero-length segment at from. Splitting it yields nothing
      // when from is on a step boundary, otherwise one zero-length subperiod.
      return new TimeSegment(from, from);
    }

    /// <summary>
    /// As an iterator, the range check and strategy lookup run on first enumeration, and each
    /// enumeration rebuilds the pieces. PeriodNumber counts from 0 in time order.
    /// </summary>
    public static IEnumerable<AnalyticSubperiod> GetAnalyticSubperiods(DateTimeOffset from, DateTimeOffset to, AnalyticSubperiodType splitStep,
        bool isPreviousPeriod)
    {
      // Only a reversed range stops here; equal bounds fall through to the Delta check.
      if (from > to) {
        yield break;
      }

      var periodStrategy = GetPeriodStrategy(splitStep);

      var initialPeriodStart = from;
      var startOfAnalysisPeriod = periodStrategy.Init(from);
      var subperiodCount = 0;
      // Just in case the start of the period doesn't fall
      // at all on the start of the overall analysis period
      if (startOfAnalysisPeriod < initialPeriodStart) {
        // Capping at to means a range shorter than one step yields a single piece from from to to.
        var endOfAnalysisPeriod = to.Min(periodStrategy.Increment(startOfAnalysisPeriod));
        yield return new AnalyticSubperiod {
          Start = initialPeriodStart,
          End = endOfAnalysisPeriod,
          IsPreviousPeriod = isPreviousPeriod,
          PeriodNumber = subperiodCount++,
          SubperiodType = splitStep
        };
        // Later steps start from this aligned boundary, so each following subperiod begins on a
        // step boundary until the last is capped by to.
        initialPeriodStart = endOfAnalysisPeriod;
      }

      // Example with Hour, from 10:20 to 12:00, if Init gives 10:00: the piece above is
      // 10:20–11:00 (number 0), then the loop emits 11:00–12:00 (number 1) and stops at a zero
      // gap.
      while ((to - initialPeriodStart).TotalHours > Delta) {
        var endOfAnalysisPeriod = to.Min(periodStrategy.Increment(initialPeriodStart));
        yield return new AnalyticSubperiod {
          Start = initialPeriodStart,
          End = endOfAnalysisPeriod,
          IsPreviousPeriod = isPreviousPeriod,
          PeriodNumber = subperiodCount++,
          SubperiodType = splitStep
        };
        initialPeriodStart = endOfAnalysisPeriod;
      }
    }

    public static IEnumerable<AnalyticPeriod> GetAnalyticPeriods(DateTimeOffset from, DateTimeOffset to,
      AnalyticSubperiodType detailPeriodType, bool buildPrevPeriodData, FilterPeriodType? filterPeriodType)
    {
      // When requested, the previous period is yielded first, so the current period is not always
      // at index 0.
      if (buildPrevPeriodData) {
        // A last-N filter's range is N of its units long, so N is read back from the range.
        var lastNCount = filterPeriodType switch {
          FilterPeriodType.LastNDays => (int)Math.Round((to - from).TotalDays),
          FilterPeriodType.LastNHours => (int)Math.Round((to - from).TotalHours),
          FilterPeriodType.LastNMinutes => (int)Math.Round((to - from).TotalMinutes),
          _ => 0
        };
        // Example: LastNHours over 09:00–14:40 rounds 5.67 h to 6, giving a previous range of
        // 03:00–09:00, longer than the current one.
        var prevPeriodTimeSegment = GetPreviousPeriod(from, to, filterPeriodType, lastNCount);
        yield return new AnalyticPeriod {
          Start = prevPeriodTimeSegment.Start,
          End = prevPeriodTimeSegment.End,
          IsPreviousPeriod = true,
          Subperiods = GetAnalyticSubperiods(prevPeriodTimeSegment.Start, prevPeriodTimeSegment.End, detailPeriodType, true)
        };
      }

      // The current range is always yielded and is split with the same step as the previous one.
      yield return new AnalyticPeriod {
        Start = from,
        End = to,
        IsPreviousPeriod = false,
        Subperiods = GetAnalyticSubperiods(from, to, detailPeriodType, false)
      };
    }
  }
}
