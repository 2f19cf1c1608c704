/*
 * Computes an average by adding up, over every aggregated period, the value sum and the duration
 * that the adapter returns. The two totals are divided only when Result is read.
 */
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.InfluxStorage;

internal class AvgAggregator(long descriptionId, InfluxAdapter client) : InfluxAggregator
{
    private double sum = 0;
    private double duration = 0;

    internal override double Result => sum / duration;

    protected override async Task AggregatePeriodAsync(long[] equipmentIds, Period period)
    {
        double tmpSum = sum;
        var newSum = await client.RequestSumAsync(descriptionId, equipmentIds, period);
        sum = tmpSum + NanToNum(newSum);

        double tmpDuration = duration;
        newSum = await client.RequestDurationAsync(descriptionId, equipmentIds, period);
        duration = tmpDuration + NanToNum(newSum);
    }
}
