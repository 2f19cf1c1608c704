/*
 * Storage type that recognises influx connections and builds an InfluxStorage with a retry policy
 * for them. It also creates the background work state for a storage.
 */
using DORSANEX.Kpi.Runtime.ErrorHandling;
using DORSANEX.Kpi.Services;
using Microsoft.Extensions.Logging;

namespace DORSANEX.Kpi.InfluxStorage;

public class InfluxStorageType(ILogger<InfluxStorageType> logger, IStorageSyncService storageSyncService) : IStorageType
{
    public int Priority => 1;

    public IStorageBackgroundWorkState CreateBackgroundWorkState(long storageId, ConnectionProperties connection)
    {
        return new BackgroundWorkState(storageId, connection, storageSyncService, logger);
    }

    public IStorageConnection? TryConnectTo(ConnectionProperties connection)
    {
        if (connection.HasConnectionType("influx"))
        {
            // Logs every failed attempt with its message and retry number, then waits 30 seconds
            // before the next one.
            var policy = Retry<bool>
                .On<Exception>(null, (e, i) => logger.LogError(e, "Error connecting influx server: {message}. Retry #{retryCount}", e.Message, i))
                .WithDelay(TimeSpan.FromSeconds(30))
                .Build();


            var schema = InfluxStorageSchema.CreateFor(connection);

            return new InfluxStorage(schema, policy, logger)
            {
                StorageType = this
            };
        }

        // Null means this type does not handle the connection.
        return null;
    }
}
