/*
 * Base class for the average, sum and duration aggregators. AggregateAsync clamps the periods,
 * then calls the subclass's AggregatePeriodAsync once for each remaining period, in order.
 * Subclasses pass each adapter answer through NanToNum, which also records whether any real value
 * arrived. CreateFor picks the subclass from the aggregation kind and throws for any other kind.
 */
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Runtime.Parsing;

namespace DORSANEX.Kpi.InfluxStorage;

internal abstract class InfluxAggregator
{
    internal abstract double Result { get; }
    protected abstract Task AggregatePeriodAsync(long[] equipmentIds, Period period);

    internal bool HasAnyValue { get; private set; }

    /// <summary>
    /// Clamps each period into the FlexQuery timestamp range and drops periods left empty or
    /// inverted. For example, a period lying wholly after MaxTimestamp keeps its Start but gets End
    /// equal to MaxTimestamp, so Start is not less than End and the filter removes it.
    /// </summary>
    private static Period[] RestrictPeriods(Period[] period) => period
        .Select(p =>
        {
            var leftViolation = p.Start < FlexQueryExtensions.MinTimestamp;
            var rightViolation = FlexQueryExtensions.MaxTimestamp < p.End;

            if (leftViolation || rightViolation)
            {
                return new Period
                {
                    Start = leftViolation ? FlexQueryExtensions.MinTimestamp : p.Start,
                    End = rightViolation ? FlexQueryExtensions.MaxTimestamp : p.End
                };
            }

            return p;
        })
        .Where(p => p.Start < p.End)
        .ToArray();

    /// <summary>
    /// NaN becomes 0 and leaves HasAnyValue untouched. Any other value, zero included, sets
    /// HasAnyValue to true, and nothing resets it afterwards.
    /// </summary>
    protected double NanToNum(double value)
    {
        if (double.IsNaN(value))
        {
            return 0;
        }

        HasAnyValue = true;

        return value;
    }

    internal async Task AggregateAsync(long[] equipmentIds, Period[] periods)
    {
        // there can be stange timestamps for AcitveKpi periods and results in OverflowException. limit periods to prevent it
        var restricted = RestrictPeriods(periods);
        foreach (var p in restricted)
        {
            await AggregatePeriodAsync(equipmentIds, p);
        }
    }
    internal static InfluxAggregator CreateFor(Aggregation aggregation, InfluxAdapter client, long descriptionId) => aggregation switch
    {
        Aggregation.Average => new AvgAggregator(descriptionId, client),
        Aggregation.Sum => new SumAggregator(descriptionId, client),
        Aggregation.Duration => new DurAggregator(descriptionId, client),

        _ => throw new NotImplementedException($"Unknown aggregation {aggregation}")
    };

}
