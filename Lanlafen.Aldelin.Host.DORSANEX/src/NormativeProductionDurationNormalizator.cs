/*
 * Sums the time that filtered source segments spend inside a window, once at face value and once
 * scaled by the normalization value in force at each moment. Source items and normalization values
 * are each turned into time segments clipped to the window and then intersected. Each overlap that
 * passes the filter has its length scaled by the value active in it. Stretches before the first
 * value are counted unscaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.Services.Segments.Segments;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class NormativeProductionDurationNormalizator<TNormalizationFunction, TSource>
  {
    #region nested types

    /// <summary>
    /// A reference wrapper lets a null mark "no normalization yet" even when the value type is a
    /// tuple.
    /// </summary>
    private class Container
    {
      public TNormalizationFunction Value { get; set; }
    }

    #endregion

    private readonly Func<TSource, DateTimeOffset> sourceTimeSelector;
    private readonly Func<TNormalizationFunction, DateTimeOffset> normalizationTimeSelector;
    private readonly Func<TSource, bool> sourceFilter;
    private readonly Func<double, TNormalizationFunction, double> normalizationFunction;

    public NormativeProductionDurationNormalizator(
      Func<TSource, DateTimeOffset> sourceTimeSelector,
      Func<TNormalizationFunction, DateTimeOffset> normalizationTimeSelector,
      Func<TSource, bool> sourceFilter,
      Func<double, TNormalizationFunction, double> normalizationFunction)
    {
      this.sourceTimeSelector = sourceTimeSelector;
      this.normalizationTimeSelector = normalizationTimeSelector;
      this.sourceFilter = sourceFilter;
      this.normalizationFunction = normalizationFunction;
    }

    public NormalizationResult Normalize(DateTimeOffset startTime, DateTimeOffset endTime, IEnumerable<TSource> source, IEnumerable<TNormalizationFunction> normalizations)
    {
      // Null inputs become empty sequences, which give a zero result.
      source ??= Array.Empty<TSource>();
      normalizations ??= Array.Empty<TNormalizationFunction>();

      var itemsToSegment = source
        .Select(x => (TimeStamp: sourceTimeSelector(x), Value: x))
        .AsSegmentListClipped(x => x.TimeStamp, startTime, endTime);

      var additional = new[] {
        (TimeStamp: DateTimeOffset.MinValue, Value: (Container)null) // Добавка на случай, если первый раз не ноль - может и не быть, кстати
      };

      // The sentinel at MinValue is clipped to startTime, so a Container of null covers the window
      // until the first real value and that time stays unscaled.
      var itemsToOverrideSegment = additional.Concat(normalizations.Select(x => (TimeStamp: normalizationTimeSelector(x), Value: new Container {
          Value = x
        })))
        .AsSegmentListClipped(x => x.TimeStamp, startTime, endTime);

      // (только работа) пересечение с output- начало
      var durationOutput = itemsToSegment.Intersection(itemsToOverrideSegment, (a, b) => (Source: a.Value, Container: b.Value))
        .Where(x => sourceFilter(x.Context.Source))
        .Select(x => {
          var diff = x.Right - x.Left;
          // Duration() makes the length non-negative whichever order the bounds come in.
          diff = diff.Duration();
          return (fullDuration: diff.TotalMilliseconds, container: x.Context.Container);
        })
        .Select(x => (normalizedDuration: x.container == null ? x.fullDuration : normalizationFunction(x.fullDuration, x.container.Value), fullDuration: x.fullDuration))
        .DefaultIfEmpty((normalizedDuration: 0d, fullDuration: 0d))
        .Aggregate((a, b) => (a.normalizedDuration + b.normalizedDuration, a.fullDuration + b.fullDuration));

      // DefaultIfEmpty supplies zeros when no segment qualifies, because Aggregate without a seed
      // throws on an empty sequence.
      return new NormalizationResult(TimeSpan.FromMilliseconds(durationOutput.normalizedDuration), TimeSpan.FromMilliseconds(durationOutput.fullDuration));
    }
  }
}
