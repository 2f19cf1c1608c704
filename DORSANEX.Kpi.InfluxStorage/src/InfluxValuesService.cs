/*
 * Answers value queries directly from InfluxDB, building a new adapter on each call with an empty
 * configuration identity. GetTotalValueOfAsync uses the InfluxAggregator subclasses. With a tag id
 * it keeps one aggregator per key found in the returned data; otherwise a single aggregator covers
 * all ranges.
 */
using DORSANEX.Kpi.Contracts;
using DORSANEX.Kpi.Services;

using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.InfluxStorage;

internal class InfluxValuesService(InfluxStorageSchema schema, ILogger logger) : IValueIntervalsService
{
    public async Task<Interval[]> GetIntervalsForAsync(long descriptionId, long equipmentId, Period period, int limit)
    {
        var client = new InfluxAdapter(schema, string.Empty, descriptionId.ToString(), equipmentId.ToString(), logger, CancellationToken.None);

        var values = await client.RequestValuesAsync(period.Start, period.End, limit, true);

        // Interval ids are only positions in the returned list (0, 1, 2 and so on), not stored
        // ids.
        return values.Select((interval, idx) => new Interval((long)idx, interval.Start, interval.End, interval.Value)).ToArray();
    }

    public async Task<AggregateValuesResult> GetTotalValueOfAsync(AggregateValuesRequest request)
    {
        var client = new InfluxAdapter(schema, string.Empty, request.DescriptionId.ToString(), string.Empty, logger, request.CancellationToken);

        if (request.TagId.HasValue)
        {
            var aggregators = new Dictionary<long, InfluxAggregator>();

            foreach (var range in request.Ranges)
            {
                foreach (var period in range.Periods)
                {
                    var result = await client.RequestValuesAsync(period.Start, period.End, range.EquipmentIds, request.TagId.ToString()!);

                    foreach (var df in result)
                    {
                        // Dataframes are grouped by Item1. Each group gets its own aggregator,
                        // created the first time that key appears.
                        if (!aggregators.TryGetValue(df.Value.Item1, out var value))
                        {
                            aggregators[df.Value.Item1] = value = InfluxAggregator.CreateFor(request.Aggregation, client, request.DescriptionId);
                        }

                        // Each dataframe is aggregated on its own, with Item2 as the only
                        // equipment id and the dataframe's start and end as the period. End must
                        // be set here.
                        await value.AggregateAsync([df.Value.Item2], [new Period { Start = df.Start, End = df.End!.Value }]);
                    }
                }
            }

            return AggregateValuesResult.Create(aggregators, v => v.Key, v => v.Value.Result);
        }

        var agg = InfluxAggregator.CreateFor(request.Aggregation, client, request.DescriptionId);

        foreach (var range in request.Ranges)
        {
            await agg.AggregateAsync(range.EquipmentIds, range.Periods);
        }

        // The result has one entry only when some period returned a non-NaN value. A query with no
        // data therefore returns an empty result instead of the aggregator's default Result.
        var result2 = agg.HasAnyValue ? new int[] { 0 } : [];
        return AggregateValuesResult.Create(result2, _ => null, _ => agg.Result);
    }
}
