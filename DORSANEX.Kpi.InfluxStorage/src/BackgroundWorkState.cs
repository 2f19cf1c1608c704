/*
 * Runs Influx synchronization in small steps by keeping one async iterator alive across calls.
 * Each RunBackgroundTasksAsync call resumes the endless loop for one step. A cycle first syncs
 * contexts for all configuration IDs, then syncs equipment and values for each configuration in
 * turn, and then starts over.
 */
using System.Runtime.CompilerServices;
using DORSANEX.Kpi.Services;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.InfluxStorage;

internal class BackgroundWorkState : IStorageBackgroundWorkState
{
    private readonly InfluxStorageSchema schema;
    private readonly ILogger<InfluxStorageType> logger;
    private readonly long storageId;
    private readonly IStorageSyncService storageSyncService;
    /// <summary>
    /// This is created on the first call and kept afterwards, so later calls resume where the loop
    /// paused.
    /// </summary>
    private IAsyncEnumerator<int>? backgroundTaskLoopEnumerator;
    private CancellationToken currentCancellationToken;

    private async IAsyncEnumerable<int> BackgroundTasksLoopAsync()
    {
        while (true)
        {
            var configIds = storageSyncService.GetConfigurationIds(storageId);
            // A new adapter is built at the start of each cycle. It uses the token stored by
            // whichever call started that cycle.
            var adapter = new InfluxDataSyncAdapter(schema, logger, currentCancellationToken);
            await adapter.SynchronizeContextsAsync(configIds);
            yield return 1;

            foreach (var configId in configIds)
            {
                var (equipmentIds, valueIds) = storageSyncService.GetEquipmentAndValueIds(configId);
                await adapter.SynchronizeContextEquipmentAsync(configId, equipmentIds);
                yield return 1;

                await adapter.SynchronizeContextValuesAsync(configId, valueIds);
                yield return 1;
            }
        }
    }

    public async Task<double> RunBackgroundTasksAsync(double relativeWorkAmount, CancellationToken cancellationToken)
    {
        backgroundTaskLoopEnumerator ??= BackgroundTasksLoopAsync().GetAsyncEnumerator(cancellationToken);
        currentCancellationToken = cancellationToken;
        await backgroundTaskLoopEnumerator.MoveNextAsync();

        // This is always 1, because every yield in the loop returns 1, so each call reports one
        // step of work.
        return backgroundTaskLoopEnumerator.Current;
    }

    internal BackgroundWorkState(long storageId, ConnectionProperties connection, IStorageSyncService storageSyncService,
                                ILogger<InfluxStorageType> logger)
    {
        schema = InfluxStorageSchema.CreateFor(connection);
        this.logger = logger;
        this.storageId = storageId;
        this.storageSyncService = storageSyncService;
    }
}
