using DORSANEX.Kpi.Runtime.Dataflow;
using Microsoft.Extensions.Logging;
using InfluxDB.Client.Api.Domain;

namespace DORSANEX.Kpi.InfluxStorage;

/// <summary>
/// Deletes stored intervals for one context, optionally narrowed to value ids and equipment ids,
/// then rewrites the parts of intervals that cross the deleted range's edge.
/// </summary>
public class InfluxDeleteAdapter : InfluxAdapterBase
{
    readonly string context;
    readonly string[] values;
    readonly string[] equipment;

    /// <summary>
    /// Null and empty lists both mean no filtering, so the delete covers every value or every
    /// equipment in the context.
    /// </summary>
    bool ShouldFilterValues() => values is { Length: > 0 };
    bool ShouldFilterEquipment() => equipment is { Length: > 0 };

    /// <summary>
    /// An open start or stop falls back to the fixed minimum and maximum timestamps, so a null
    /// bound deletes to that end of the stored range.
    /// </summary>
    Task DeleteWithPredicateAsync(DateTimeOffset? start, DateTimeOffset? stop, string predicate,
        InfluxDB.Client.DeleteApi deleteApi)
    {
        return deleteApi.Delete(
            new DeletePredicateRequest(
                (start ?? FlexQueryExtensions.MinTimestamp).UtcDateTime,
                (stop ?? FlexQueryExtensions.MaxTimestamp).UtcDateTime,
                predicate), Schema.Bucket, Schema.Organization, CancellationToken);
    }

    /// <summary>
    /// Returns a delay closure that is awaited before each request of a loop, to keep bulk deletes
    /// under the server's request rate limit.
    /// </summary>
    Func<Task> CreateCooldown(TimeSpan cooldownTime)
    {
        var first = false;
        return async () =>
        {
            if (first == false)
            {
                Logger.LogInformation("Doing cooldown delay {duration} ms in influx operation", cooldownTime.TotalMilliseconds);
                await Task.Delay(cooldownTime);
                first = false;
            }
        };
    }

    /// <summary>
    /// With an equipment list, one delete request is sent per equipment id, each extending the
    /// given predicate with an equipment tag match.
    /// </summary>
    async Task DeleteForEquipmentAsync(DateTimeOffset? start, DateTimeOffset? stop, string predicate,
        InfluxDB.Client.DeleteApi deleteApi, TimeSpan cooldownTime)
    {
        if (ShouldFilterEquipment())
        {
            var cooldown = CreateCooldown(cooldownTime);
            foreach (var equipmentId in equipment)
            {
                await cooldown();
                await DeleteWithPredicateAsync(start, stop,
                    $"{predicate} AND {Utility.EquipmentIdTag}={equipmentId}",
                    deleteApi);
            }
        }
        else
        {
            await DeleteWithPredicateAsync(start, stop, predicate, deleteApi);
        }
    }

    /// <summary>
    /// When a bound is given, the last record at or before it is read first, so that after deletion
    /// the part of a crossing interval outside the deleted range can be written back.
    /// </summary>
    public async Task DeleteAsync(DateTimeOffset? start, DateTimeOffset? stop, float priority)
    {
        List<InfluxRecord> adjustedRecords = null;

        // https://docs.influxdata.com/influxdb/cloud/api/#operation/PostDelete
        //
        // There is maximally possible throughput 6000 requests per hour. It means 1 RPS.
        // This limit is definitely small in the case of bulk delete operation.
        // In the worst scenario it could be 200 * 136 = 27.200 requests.
        // There should be some cooldown between requset is equal to 20 sec.

        // Priority is normalized to (0 to 1)
        // Cool-down time is normalized to (5 - 180 sec)
        // 20 is empirical number for CT when Priority = 1
        var cooldownTime = TimeSpan.FromSeconds(Math.Clamp(20 / priority, 5, 180));

        // With both bounds null the whole context is deleted and nothing is written back.
        if (stop != null || start != null)
        {
            // Reads the latest record per series up to stop, or up to start when stop is null, to
            // find intervals that may cross the boundary.
            var expression = GetOriginQuery(context);
            var query =
                expression +
                ("origin(start: -1000y, stop: " +
                (stop ?? start).Value.GetTimeString() +
                ")")
                    .PivotFields().SortByTime().Tail(1).Yield();

            // Checking whether the unique series are in the data
            // Pattern is built in a way to make partial matching when only values or equipment are supplied
            // only the records contained in all lists included into the pattern are returned
            adjustedRecords = await InfluxDBClient.GetQueryApi()
                .QueryAsync<InfluxRecord>(query, Schema.Organization, CancellationToken);

            // The read covers the whole context, so records are narrowed here to the same values
            // and equipment that the delete will touch.
            if (ShouldFilterValues())
            {
                adjustedRecords = adjustedRecords
                    .Where(r => values.Contains(r.ValueId)).ToList();
            }

            if (ShouldFilterEquipment())
            {
                adjustedRecords = adjustedRecords
                    .Where(r => equipment.Contains(r.EquipmentId)).ToList();
            }
        }

        // Requests run as nested loops: values outer, equipment inner, so with V values and E
        // equipment ids there are V times E delete requests.
        var contextPredicate = Utility.ContextIdTag + "=" + context;
        var deleteApi = InfluxDBClient.GetDeleteApi();

        if (ShouldFilterValues())
        {
            var cooldown = CreateCooldown(cooldownTime);
            foreach (var value in values)
            {
                await cooldown();
                await DeleteForEquipmentAsync(start, stop,
                    $"{contextPredicate} AND {Utility.ValueIdTag}={value}",
                    deleteApi, cooldownTime);
            }
        }
        else
        {
            await DeleteForEquipmentAsync(start, stop, contextPredicate, deleteApi, cooldownTime);
        }

        // When stop is set, the surviving part of a crossing interval starts at stop; otherwise
        // only start is set and the interval is cut to end at start.
        if (adjustedRecords is not null)
        {
            if (stop is not null)
            {
                adjustedRecords.ForEach(r => r.CutLeft(stop.Value));
            }
            else
            {
                adjustedRecords.ForEach(r => r.CutRight(start.Value));
            }

            await WriteRecordsAsync(adjustedRecords);
        }
    }

    /// <summary>
    /// Ids are stored as strings because they are placed directly into delete predicates and
    /// compared with string tag values.
    /// </summary>
    public InfluxDeleteAdapter(InfluxStorageSchema schema, long context, long[] values, long[] equipment,
        ILogger logger, CancellationToken cancellationToken) : base(schema, logger, cancellationToken)
    {
        this.context = context.ToString();
        this.values = values == null ? null : Array.ConvertAll(values, v => v.ToString());
        this.equipment = equipment == null ? null : Array.ConvertAll(equipment, v => v.ToString());
    }
}
