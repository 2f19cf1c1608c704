/*
 * Decorator that checks the intervals returned by the wrapped api, logs any problems as one
 * structured error, and by default returns a repaired series instead of the raw one. The checks
 * run lazily in a fixed order, and FirstNonEmpty stops after the first check that reports
 * anything, so each call reports only one category. The null check comes first so that later
 * checks never dereference a null result, and the range check comes last so it can trust the
 * ordering.
 */
using DORSANEX.Kpi.Configuration;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.Runtime;

public class ValidatingApi : IBasicValuesApi
{
    private readonly IBasicValuesApi wrappedApi;
    private readonly ILogger logger;

    public ValidatingApi(IBasicValuesApi wrappedApi, ILogger logger)
    {
        this.wrappedApi = wrappedApi;
        this.logger = logger;
    }

    public async Task<Interval<double>[]> GetAsync(BasicValueConfiguration value, BasicValuesApiRequest request)
    {
        var fromApi = await wrappedApi.GetAsync(value, request);
        var errors = FirstNonEmpty(
                CheckNullValues(fromApi),
                CheckIntervals(fromApi),
                CheckIntervalsOrdering(fromApi),
                CheckIntervalsOverlapping(fromApi),
                CheckRequestRange(fromApi, request.Range)
            )
            .ToArray();

        if (errors.Any())
        {
            // TryGetValue keeps a missing indicator mapping from throwing while the log entry is
            // built.
            var valueInfo = value switch
            {
                NamedBasicValueConfiguration namedBasicValueConfiguration => namedBasicValueConfiguration.ApiName,
                IndicatorValueConfiguration indicatorValueConfiguration => indicatorValueConfiguration.IndicatorIdByWorkCenterId.TryGetValue(request.EquipmentId, out var indicatorId) ? indicatorId.ToString() : "unset indicator id",

                _ => "unknownValue"
            };
            // Placeholders in the error messages, such as {interval}, follow the four fixed ones,
            // and the error arguments are appended in the same order, so values line up by
            // position.
            logger.LogError("Error requesting {basicValue} {valueInfo} for {equipmentId} within {range}: " +
                            string.Join("; ", errors.Select(e => e.Message)),
                new object[]
                {
                    value.Name,
                    valueInfo,
                    request.EquipmentId,
                    request.Range,
                }
                .Concat(errors.SelectMany(e => e.Arguments)).ToArray());

            // When the toggle returns false, invalid data is still logged but passed through
            // unchanged.
            return NormalizeInvalidResponses()
                ? fromApi.Normalize(0d).Cut(request.Range.Start, request.Range.End).ToArray()
                : fromApi;
        }
        else
        {
            return fromApi;
        }
    }

    /// <summary>
    /// Evaluated on every call, so normalization can be switched at runtime.
    /// </summary>
    public Func<bool> NormalizeInvalidResponses { get; set; } = () => true;

    public Task<IndicatorItem[]> GetWorkCenterIndicatorItemsAsync(long[] workCenterIds) => wrappedApi.GetWorkCenterIndicatorItemsAsync(workCenterIds);

    /// <summary>
    /// For inputs [], [a], [b] this yields a and then stops, so the third sequence, and the check
    /// behind it, is never enumerated.
    /// </summary>
    private static IEnumerable<T> FirstNonEmpty<T>(params IEnumerable<T>[] seq)
    {
        var stopAfterNonEmptyItems = true;
        foreach (var enumerable in seq)
        {
            foreach (var v in enumerable)
            {
                yield return v;
                stopAfterNonEmptyItems = false;
            }

            if (!stopAfterNonEmptyItems)
            {
                yield break;
            }
        }
    }

    private static IEnumerable<Error> CheckNullValues(Interval<double>[] result)
    {
        if (result == null)
        {
            yield return new Error("Null response");
        }
        else
        {
            var nullItems = result.Where(v => v == null);
            if (nullItems.Any())
            {
                yield return new Error("Null intervals count {nullIntervalsCount} received", nullItems.Count());
            }
        }
    }

    private static IEnumerable<Error> CheckIntervals(Interval<double>[] result)
    {
        // Comparing with a null End yields false, so open intervals never count as inverted.
        var invalidIntervals = result.Where(r => r.Start >= r.End).ToArray();
        if (invalidIntervals.Any())
        {
            yield return new Error("Unordered interval " + IntervalsSummary(invalidIntervals), invalidIntervals.First());
        }
    }

    private static IEnumerable<Error> CheckIntervalsOrdering(Interval<double>[] result)
    {
        Interval<double> prev = null;

        var unorderedIntervals = result.Where(v =>
        {
            // Compared with a null prev, the first interval is never flagged; every later interval
            // is compared only with its direct predecessor.
            var hasError = v.Start < prev?.Start;
            prev = v;
            return hasError;
        }).ToArray();

        if (unorderedIntervals.Any())
        {
            yield return new Error("Intervals ordering error of interval " + IntervalsSummary(unorderedIntervals),
                unorderedIntervals.First());
        }
    }

    private static string IntervalsSummary(Interval<double>[] unorderedIntervals)
    {
        // Three bad intervals give "{interval} and 2 more", with only the first passed as the
        // argument.
        return "{interval}" + (unorderedIntervals.Length > 1 ? $" and {unorderedIntervals.Length - 1} more" : "");
    }

    private static IEnumerable<Error> CheckIntervalsOverlapping(Interval<double>[] result)
    {
        Interval<double> prev = null;

        var wrongEnds = result.Where(v =>
        {
            // Touching intervals, where Start equals the previous End, pass; a previous open
            // interval never triggers the error.
            var hasError = v.Start < prev?.End;
            prev = v;
            return hasError;
        }).ToArray();

        if (wrongEnds.Any())
        {
            yield return new Error("Intervals overlapping error for interval " + IntervalsSummary(wrongEnds),
                wrongEnds.First());
        }
    }
    
    private static IEnumerable<Error> CheckRequestRange(Interval<double>[] result, Range<DateTimeOffset> range)
    {
        // An empty result passes every range check.
        if (!result.Any())
        {
            yield break;
        }

        // Only the first start and last end are checked, since earlier checks have already
        // confirmed the order; an open last interval is not flagged here but by the check below.
        var firstIntervalStartsTooSoon = result.First().Start < range.Start;
        var lastIntervalEndsTooLate = range.End < result.Last().End;
        if (firstIntervalStartsTooSoon || lastIntervalEndsTooLate)
        {
            var message = "Request range error. ";
            if (firstIntervalStartsTooSoon)
            {
                message += $"Former data received since {result.First().Start}. ";
            }

            if (lastIntervalEndsTooLate)
            {
                message += $"Latter data received until {result.Last().End}";
            }

            yield return new Error(message);
        }

        // This error can be yielded along with the range error from the same call.
        if (result.Last().End == null)
        {
            yield return new Error("Response with open range received");
        }
    }

    private class Error
    {
        public Error(string message)
        {
            Message = message;
        }

        public Error(string message, params object[] arguments)
        {
            Message = message;
            Arguments = arguments;
        }

        public string Message { get; }

        /// <summary>
        /// Defaults to an empty array so the SelectMany in the log call also works for errors with
        /// only a message.
        /// </summary>
        public object[] Arguments { get; } = Array.Empty<object>();
    }
}
