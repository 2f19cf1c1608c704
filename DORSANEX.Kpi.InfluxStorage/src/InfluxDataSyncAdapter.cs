using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InfluxDB.Client.Api.Domain;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.InfluxStorage;

/// <summary>
/// Deletes stored data whose context, value or equipment is no longer in the given actual lists.
/// </summary>
public class InfluxDataSyncAdapter : InfluxAdapterBase
{
    public InfluxDataSyncAdapter(InfluxStorageSchema schema, ILogger logger, CancellationToken cancellationToken)
        : base(schema, logger, cancellationToken)
    {
    }

    /// <summary>
    /// Deletion covers the whole time range of the bucket for rows matching the predicate.
    /// </summary>
    private Task DeleteWithPredicateAsync(string predicate)
    {
        var api = InfluxDBClient.GetDeleteApi();
        var request = new DeletePredicateRequest(
            FlexQueryExtensions.MinTimestamp.DateTime,
            FlexQueryExtensions.MaxTimestamp.DateTime,
            predicate);
        return api.Delete(request, Schema.Bucket, Schema.Organization, CancellationToken);
    }

    /// <summary>
    /// Deletes data of all contexts except the actual ones
    /// </summary>
    public async Task SynchronizeContextsAsync(long[] actualContexts)
    {
        // An empty list yields an empty predicate, whose effect is then up to the delete API of
        // the server.
        var interpolatedIds = string.Join(" and ", actualContexts.Select(id => $"{Utility.ContextIdTag}!=\"{id}\""));
        await DeleteWithPredicateAsync(interpolatedIds);
    }

    /// <summary>
    /// Deletes data of the context for all values except the given ones
    /// </summary>
    public async Task SynchronizeContextValuesAsync(long contextId, long[] valuesIds)
    {
        // With an empty list the predicate matches all data of the context.
        var interpolatedIds = string.Join(" and ", valuesIds.Select(id => $"{Utility.ValueIdTag}!=\"{id}\""));
        await DeleteWithPredicateAsync(valuesIds.Length == 0
            ? $"{Utility.ContextIdTag}=\"{contextId}\""
            : $"{Utility.ContextIdTag}=\"{contextId}\" and {interpolatedIds}");
    }

    /// <summary>
    /// Deletes data of the context for all equipment except the given ones
    /// </summary>
    public async Task SynchronizeContextEquipmentAsync(long contextId, long[] equipmentIds)
    {
        var interpolatedIds = string.Join(" and ", equipmentIds.Select(id => $"{Utility.EquipmentIdTag}!=\"{id}\""));
        await DeleteWithPredicateAsync(equipmentIds.Length == 0
            ? $"{Utility.ContextIdTag}=\"{contextId}\""
            : $"{Utility.ContextIdTag}=\"{contextId}\" and {interpolatedIds}");
    }
}
