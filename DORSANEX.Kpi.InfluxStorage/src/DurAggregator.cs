/*
 * Totals the duration the adapter reports for each aggregated period. NaN answers add nothing, and
 * Result is the running total.
 */
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.InfluxStorage;

internal class DurAggregator(long descriptionId, InfluxAdapter client) : InfluxAggregator
{
    private double duration = 0;

    internal override double Result => duration;

    protected override async Task AggregatePeriodAsync(long[] equipmentIds, Period period)
    {
        double tmpDuration = duration;
        var newDuration = await client.RequestDurationAsync(descriptionId,equipmentIds, period);
        duration = tmpDuration + NanToNum(newDuration);
    }
}
