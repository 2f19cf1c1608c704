/*
 * Connects the KPI runtime to InfluxDB storage. CreateDataSourceProps builds read and write
 * handler factories for basic and derived values, and all of them share one adapter cache, so each
 * variable and equipment pair gets a single InfluxAdapter for that configuration. Reads and writes
 * run through the retry policy and check the cancellation token on each attempt.
 * RunStorageOperationAsync inspects a JSON operation description and carries out only deletes,
 * through a separate delete adapter.
 */
using System.Threading.Tasks.Dataflow;

using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime.ErrorHandling;
using DORSANEX.Kpi.Runtime.Dataflow;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Services;

using Microsoft.Extensions.Logging;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DORSANEX.Kpi.InfluxStorage;

public class InfluxStorage : IStorageConnection
{
    private readonly InfluxStorageSchema schema;
    private readonly RetryPolicy<bool> policy;
    private readonly ILogger logger;

    public IStorageType GetStorageType() => StorageType;
    public required InfluxStorageType StorageType { get; init; }

    /// <summary>
    /// Returns the cached adapter for the pair, or creates and stores one. The lock keeps lookups
    /// and inserts on the shared Dictionary, which is not thread-safe, from overlapping when
    /// handlers run at the same time. The key is ordered (variable id, equipment id) even though
    /// the parameters arrive the other way round.
    /// </summary>
    private InfluxAdapter GetAdapter(
        long equipmentId,
        long id,
        Dictionary<(long, long), InfluxAdapter> adapters,
        KpiConfigurationIdentityMapper mapper,
        CancellationToken cancellationToken)
    {
        lock (adapters)
        {
            (long VariableId, long EquipmentId) key = (id, equipmentId);

            if (adapters.TryGetValue(key, out InfluxAdapter? value))
            {
                return value;
            }

            return adapters[key] = new InfluxAdapter(
                schema,
                mapper.ConfigurationIdentity.ToString(),
                id.ToString(),
                equipmentId.ToString(),
                logger,
                cancellationToken);
        }
    }

    private Task WriteValuesAsync(long id, long equipmentId, IntervalDataFrame[] dataframes,
        Dictionary<(long, long), InfluxAdapter> adapters,
        KpiConfigurationIdentityMapper mapper,
        CancellationToken cancellationToken)
    {
        var adapter = GetAdapter(equipmentId, id, adapters, mapper, cancellationToken);

        // The cancellation check sits inside the lambda, so every retry attempt re-checks it. Once
        // cancellation is requested, an attempt finishes at once without writing.
        return policy.ExecuteAsync(() => cancellationToken.IsCancellationRequested ? Task.CompletedTask : Helpers.WriteDataframesAsync(dataframes, adapter));
    }

    private async Task DeleteAsync(StorageOperationRunProperties runProperties)
    {
        // A JSON null deserializes to null here and is reported as an exception before any delete
        // starts.
        var options = JsonConvert.DeserializeObject<InfluxStorageOptions>(runProperties.OperationProperties);

        if (options is null)
        {
            throw new NullReferenceException("Failed to deserialize InfluxStorageOptions");
        }

        // Passes the value and equipment ids and the optional time bounds from the options to the
        // delete adapter, together with the run's priority and cancellation token.
        await new InfluxDeleteAdapter(
            schema,
            runProperties.ConfigurationId,
            options.Values,
            options.Equipment,
            logger,
            runProperties.CancellationToken).DeleteAsync(options.Start, options.End, runProperties.Priority);
    }

    public IValueIntervalsService GetValueIntervalService(IServiceProvider serviceProvider)
    {
        // Each call builds a new service over the same schema and logger. The service provider is
        // not used.
        return new InfluxValuesService(schema, logger);
    }

    public DataSourceBlockFabricProps CreateDataSourceProps(KpiConfiguration config, KpiConfigurationIdentityMapper mapper, CancellationToken cancellationToken)
    {
        // One cache per configuration. Every handler built below captures it, so it lives as long
        // as those closures do.
        var adapters = new Dictionary<(long, long), InfluxAdapter>();

        return new DataSourceBlockFabricProps
        {
            CreateBasicValueRequestHistoryHandler = new RequestHandlerFabric<BasicValueConfiguration>(
                (BasicValueConfiguration basicValue, long equipmentId) => (range, valuesRequired, callback) =>
                {
                    var varId = mapper.GetBasicValueIdentity(basicValue);

                    var adapter = GetAdapter(equipmentId, varId, adapters, mapper, cancellationToken);

                    // The retry task is discarded, so the handler returns at once and results
                    // reach the caller only through the callback.
                    _ = policy.ExecuteAsync(
                        () => cancellationToken.IsCancellationRequested ? Task.CompletedTask : Helpers.ReadDataframesAsync(range, valuesRequired, callback, adapter));
                }
            ),
            CreateDerivedValueRequestHistoryHandler = new RequestHandlerFabric<DerivedValueConfiguration>(
                (DerivedValueConfiguration derivedValue, long equipmentId) => (range, valuesRequired, callback) =>
                {
                    long varId = mapper.GetDerivedValueIdentity(derivedValue);

                    var adapter = GetAdapter(equipmentId, varId, adapters, mapper, cancellationToken);

                    _ = policy.ExecuteAsync(
                        () => cancellationToken.IsCancellationRequested ? Task.CompletedTask : Helpers.ReadDataframesAsync(range, valuesRequired, callback, adapter));
                }
            ),
            CreateBasicValueStoreHandler = new StoreHandlerFabric<BasicValueConfiguration>(
                (BasicValueConfiguration basicValue, long equipmentId) => (dataframes) => WriteValuesAsync(
                    mapper.GetBasicValueIdentity(basicValue),
                    equipmentId,
                    dataframes,
                    adapters,
                    mapper,
                    cancellationToken)
            ),
            CreateDerivedValueStoreHandler = new StoreHandlerFabric<DerivedValueConfiguration>(
                (DerivedValueConfiguration derivedValue, long equipmentId) => (dataframes) => WriteValuesAsync(
                    mapper.GetDerivedValueIdentity(derivedValue),
                    equipmentId,
                    dataframes,
                    adapters,
                    mapper,
                    cancellationToken)
            )
        };
    }

    public async Task RunStorageOperationAsync(StorageOperationRunProperties runProperties)
    {
        // JSON that is not an object, such as an array or a bare value, becomes null through the
        // as cast and falls through to the error branch.
        var data = JsonConvert.DeserializeObject(runProperties.OperationProperties) as JObject;

        // Only type "delete" is acted on. DeleteAsync then deserializes the same properties again,
        // this time into InfluxStorageOptions.
        if (data is not null && ((string)data.Property("type")!) == "delete")
        {
            await DeleteAsync(runProperties);
        }
        else
        {
            // Unknown operations are only logged, and the task completes normally, so callers see
            // no failure.
            logger.LogError("Unknown operation type with properties {properties} ignored", runProperties.OperationProperties);
        }
    }

    public InfluxStorage(InfluxStorageSchema schema, RetryPolicy<bool> policy, ILogger logger) 
    {
        this.schema = schema;
        this.policy = policy;
        this.logger = logger;
    }
}
