/*
 * Totals the sums the adapter reports for each aggregated period. NaN answers add nothing and
 * leave HasAnyValue unset, and Result is the running total.
 */
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.InfluxStorage;

internal class SumAggregator(long descriptionId, InfluxAdapter client) : InfluxAggregator
{
    private double sum = 0;

    internal override double Result => sum;

    protected override async Task AggregatePeriodAsync(long[] equipmentIds, Period period)
    {
        double tmpSum = sum;
        var value = await client.RequestSumAsync(descriptionId, equipmentIds, period);
        sum = tmpSum + NanToNum(value);
    }
}
