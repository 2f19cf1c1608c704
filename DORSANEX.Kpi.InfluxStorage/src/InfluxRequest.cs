/*
 * Computes a time-weighted sum or a total duration of one value across a set of equipment for a
 * period, using a single Flux query. The query yields three tables: the aggregate of records
 * starting inside the period, the last record starting before it, and the last record starting
 * inside it. DoRequestAsync adds the part of the earlier record that reaches into the period and
 * subtracts the part of the last inner record that runs past the end, so intervals count only for
 * the time they overlap the period.
 */
using InfluxDB.Client.Core.Flux.Domain;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.InfluxStorage;

public class InfluxRequest
{
    const bool UseAreaField = true;
    const string PreTable = "pre";
    const string PostTable = "post";
    const string InnerTable = "inner";
    readonly InfluxAdapter influxAdapter;
    readonly string equipmentListExpression;
    readonly long descriptionId;
    readonly Contracts.Period period;
    string aggregationExpression;
    Func<FluxRecord, double> multiplierSelector;

    /// <summary>
    /// Keeps only the latest record, restricted to its duration and value fields, pivoted into
    /// columns and grouped into one table.
    /// </summary>
    static string LastRecordOf(string expression) =>
        expression
            .Tail(1)
            .SelectFields<InfluxRecord>(r => r.Duration, r => r.Value)
            .PivotFieldsAndGroup();

    // Dear colleagues, performance of this method is crucial for KPI calculations.
    // If one has the opportunity to improve it, do not hesitate. You would be doing a good job.

    // Add this data to the values for this expression:
    // - duration for the last value from before the period
    // - duration for values after the period
    string BuildQuery()
    {
        var start = period.Start.GetTimeString();
        var stop = period.End.GetTimeString();
        var mainExpression = $"origin(start:{start}, stop:{stop})" + aggregationExpression;

        // When the period starts at or before MinTimestamp nothing can precede it, so the pre
        // table is omitted and its contribution is treated as absent.
        var lastRecordBefore = period.Start <= FlexQueryExtensions.MinTimestamp
            ? ""
            : LastRecordOf($"origin(start:{FlexQueryExtensions.MinTimestamp.GetTimeString()}, stop: {start})")
                .Yield(PreTable);

        var lastRecordFollowing = LastRecordOf($"origin(start:{start}, stop: {stop})")
            .Yield(PostTable);

        // Defines a Flux function origin(start, stop) that reads the bucket and keeps records of
        // this measurement that have a value, belong to the listed equipment and match the
        // description id. The three yielded expressions then call it with their own ranges.
        return equipmentListExpression +
               "origin = (start, stop) => " +
               FlexQueryExtensions
                   .RangeFromBucket(influxAdapter.Schema.Bucket, "start", "stop")
                   .Filter("(r) => r[\"_measurement\"] == \"" + influxAdapter.Schema.Measurement + "\"")
                   .Filter("(r) => r[\"hasValue\"] == \"t\" and " +
                      "r[\"equipmentId\"] =~ equipmentList and " +
                     $"r[\"valueId\"] == \"{descriptionId}\"") +
                mainExpression +
                lastRecordBefore +
                lastRecordFollowing;
    }

    /// <summary>
    /// Returns the part of each pre record that overlaps the period, weighted by
    /// multiplierSelector. Example: for period 00:00-10:00, a record starting at 22:00 the day
    /// before, lasting 4 h with value 2, overlaps 2 h and adds 4 for a sum request or 2 for a
    /// duration request.
    /// </summary>
    double? SumPreviousRecordsTailsInPeriod(FluxTable fluxTable)
    {
        var value = 0d;
        foreach (var record in fluxTable.Records)
        {
            var recordStart = record.GetTime()!.Value;
            var recordStartTime = recordStart.ToDateTimeOffset();
            var recordLengthMagnitude = (double)record.GetValueByKey("duration");
            var recordEndTime = recordStart.Plus(NodaTime.Duration.FromHours(recordLengthMagnitude)).ToDateTimeOffset();

            if (recordEndTime <= period.Start || recordStartTime >= period.End)
                continue;

            // take the head of the interval that is to be added
            var head = recordStartTime <= period.Start ? period.Start : recordStartTime;
            var tail = recordEndTime >= period.End ? period.End : recordEndTime;
            if (tail <= head)
                continue;

            // calculate the length of the interval
            var length = tail.Subtract(head).TotalHours;

            // accumulate
            var add = length * multiplierSelector(record);
            value += add;
        }

        return value;
    }

    /// <summary>
    /// Returns the part of each post record that runs past period.End. Example: a record starting
    /// at 09:00, lasting 3 h with value 2, in a period ending at 10:00 contributes area 6 to the
    /// inner sum; its 2 h outside, worth 4, are returned here and later subtracted.
    /// </summary>
    double? SumFurtherRecordsTailsOutsidePeriod(FluxTable fluxTable)
    {
        var value = 0d;
        foreach (var record in fluxTable.Records)
        {
            var recordStart = record.GetTime()!.Value;
            var recordStartTime = recordStart.ToDateTimeOffset();
            var recordLengthMagnitude = (double)record.GetValueByKey("duration");
            var recordEndTime = recordStart.Plus(NodaTime.Duration.FromHours(recordLengthMagnitude)).ToDateTimeOffset();

            if (recordEndTime <= period.End)
                continue;

            // take the head of the interval that is to be subtracted
            var head = recordStartTime <= period.End ? period.End : recordStartTime;
            var tail = recordEndTime;
            if (tail <= head)
                continue;

            // calculate the length of the interval
            var length = tail.Subtract(head).TotalHours;

            // accumulate
            var subtract = length * multiplierSelector(record);
            value += subtract;
        }

        return value;
    }

    async Task<double> DoRequestAsync()
    {
        var query = BuildQuery();

        influxAdapter.Logger.LogTrace("Requesting {descriptionId}", descriptionId);

        // Results are keyed by each table's yield name; ToDictionary throws if two tables share a
        // name.
        var resultsByExpression = (await influxAdapter.InfluxDBClient.GetQueryApi()
            .QueryAsync(query, influxAdapter.Schema.Organization, influxAdapter.CancellationToken))
            .ToDictionary(v => v.Columns.First(c => c.Label == "result").DefaultValue);

        var previousRecordsTailsInPeriod = resultsByExpression.TryGetValue(PreTable, out var preTable)
             ? SumPreviousRecordsTailsInPeriod(preTable)
             : default;

        var furtherRecordsTailsOutsidePeriod = resultsByExpression.TryGetValue(PostTable, out var postTable)
            ? SumFurtherRecordsTailsOutsidePeriod(postTable)
            : default;

        var valuesInInterval = resultsByExpression.TryGetValue(InnerTable, out var innerTable)
            ? innerTable.Records.Select(record => (double?)record.GetValue()).ToArray()
            : Array.Empty<double?>();

        var valuesInIntervalAggregate = valuesInInterval.Length == 0 ? default : valuesInInterval[0];
        // NaN signals no data: there is no inner aggregate and no pre table. A pre table with no
        // overlapping record still gives 0, not null.
        if (valuesInIntervalAggregate is null && previousRecordsTailsInPeriod is null)
        {
            influxAdapter.Logger.LogTrace("No values found");
            return double.NaN;
        }

        if (influxAdapter.Logger.IsEnabled(LogLevel.Trace))
        {
            influxAdapter.Logger.LogTrace("Requested {descriptionId}: {valuesInInterval} {previousRecordsTailsInPeriod} {furtherRecordsTailsOutsidePeriod}",
                descriptionId,
                valuesInIntervalAggregate,
                previousRecordsTailsInPeriod,
                furtherRecordsTailsOutsidePeriod);
        }

        return valuesInIntervalAggregate.GetValueOrDefault() + previousRecordsTailsInPeriod.GetValueOrDefault() - furtherRecordsTailsOutsidePeriod.GetValueOrDefault();
    }

    public Task<double> RequestSumAsync()
    {
        // Each request method overwrites the aggregation and the multiplier before DoRequestAsync,
        // so the two must be set together. Here records inside the period contribute their stored
        // area, and the edge records contribute overlap times value.
        aggregationExpression = FlexQueryExtensions
            .SelectFields<InfluxRecord>("", v => v.Area)
            .Sum()
            .Yield(InnerTable);

        multiplierSelector = p => (double)(p.GetValueByKey("value") ?? double.NaN);

        return DoRequestAsync();
    }

    public Task<double> RequestDurationAsync()
    {
        aggregationExpression = FlexQueryExtensions
            .SelectFields<InfluxRecord>("", v => v.Duration)
            .Sum()
            .Yield(InnerTable);

        // For durations every overlapping hour counts as 1, so the edge corrections are plain
        // hours.
        multiplierSelector = _ => 1;

        return DoRequestAsync();
    }

    public InfluxRequest(InfluxAdapter influxAdapter,
        long descriptionId, long[] equipmentIds, Contracts.Period period)
    {
        this.influxAdapter = influxAdapter;
        var regex = Utility.BuildRegexForList(equipmentIds);
        equipmentListExpression = "equipmentList = " + regex;
        this.descriptionId = descriptionId;
        this.period = period;
    }
}
