/*
 * Keeps the latest event time for each driver, state name and device in memory, writing it to a
 * repository on a timer and once more when the host stops. Reads check memory first. On a miss
 * they load from the repository and seed memory, even with a null time, so later reads skip the
 * repository. Merges keep the later of two times, and a missing time never replaces a present one.
 * Only the map keyed with device class is written back; the other serves the async lookup by state
 * name and device number.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Adapter.Contracts;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using EventInfo = Lanlafen.DORSANEX.EventManager.EventInfo;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Adapter.Core;

public class LastEventTimestampService : ILastEventTimestampService, IDisposable, IAsyncDisposable
{
    /// <summary>
    /// Keyed with device class; its values are the full set written on every flush.
    /// </summary>
    private readonly ConcurrentDictionary<DriverStateNameDeviceKey, LastEventInfo> cache = new();
    /// <summary>
    /// Without device class, entries for the same driver, state name and number but different
    /// classes share one key and keep the latest time. Never flushed.
    /// </summary>
    private readonly ConcurrentDictionary<DriverEventTypeDeviceKey, DateTimeOffset?> cacheByDriverEventTypeDevice = new();
    private readonly CancellationTokenSource disposeToken = new();
    private readonly ILastEventTimestampRepository repository;
    private readonly IOptionsMonitor<HostPipelineOptions> optionsMonitor;
    private readonly ILogger<LastEventTimestampService> logger;

    public LastEventTimestampService(ILastEventTimestampRepository repository, IServerDataResolver serverDataResolver,
        IOptionsMonitor<HostPipelineOptions> optionsMonitor, ILogger<LastEventTimestampService> logger,
        IHostApplicationLifetime applicationLifetime)
    {
        this.repository = repository;
        this.optionsMonitor = optionsMonitor;
        this.logger = logger;
        // Runs for the object's lifetime; the token only stops the start if already cancelled, so
        // the loop watches the token itself.
        _ = Task.Run(FlushCacheAsync, disposeToken.Token);
        // The updates since the last flush are written once the host has stopped its services (the
        // pipeline among them); by the time this singleton is disposed the domain is disposed too.
        applicationLifetime.ApplicationStopped.Register(() => FinalFlushAsync().GetAwaiter().GetResult());
    }

    /// <summary>
    /// Used through the AddOrUpdate overload with a factory argument, so the argument itself is
    /// added on a miss.
    /// </summary>
    private static TValue AddFactory<TKey, TValue>(TKey key, TValue newValue)
    {
        return newValue;
    }

    /// <summary>
    /// Example: previous 10:00, new 09:59 or 10:00 keeps previous; previous null, new 10:00 takes
    /// new; new null keeps previous.
    /// </summary>
    private static LastEventInfo UpdateFactory<TKey>(TKey key, LastEventInfo previous, LastEventInfo newValue)
    {
        if (previous.Timestamp.HasValue)
            if (newValue.Timestamp.HasValue)
            {
                if (previous.Timestamp.Value >= newValue.Timestamp.Value)
                    return previous;
                return newValue;
            }

        if (newValue.Timestamp.HasValue) return newValue;

        return previous;
    }

    /// <summary>
    /// Same rule for bare times, also used to merge stored and cached results for a work center.
    /// </summary>
    private static DateTimeOffset? UpdateFactory<TKey>(TKey key, DateTimeOffset? previous, DateTimeOffset? newValue)
    {
        if (previous.HasValue && newValue.HasValue)
            return previous.Value < newValue.Value ? newValue.Value : previous.Value;

        if (newValue.HasValue)
            return newValue;

        return previous;
    }

    private async Task FlushCacheAsync()
    {
        while (!disposeToken.IsCancellationRequested)
        {
            // The interval is read each pass, so option changes apply at the next wait.
            // Cancellation throws here, outside the try, and ends the loop.
            await Task.Delay(optionsMonitor.CurrentValue.IntervalsBetweenLastEventTimestampFlush, disposeToken.Token);
            try
            {
                // A snapshot, so updates during the write don't disturb enumeration; each entry is
                // written, changed or not.
                var values = cache.Values.ToArray();
                await repository.WriteAsync(values, disposeToken.Token);
                logger.LogDebug("Successfully flushed LastEventTimestamp");
            }
            catch (Exception e)
            {
                // The loop goes on, and the next pass writes the full snapshot again.
                logger.LogError(e, "Unable to flush cache of LastEventTimestamp");
            }
        }
    }

    /// <summary>
    /// Clears both maps, so the next reads go back to the repository.
    /// </summary>
    public void ResetCache()
    {
        cache.Clear();
        cacheByDriverEventTypeDevice.Clear();
    }

    private void UpdateCache(LastEventInfo lastEventInfo)
    {
        var key = new DriverStateNameDeviceKey(lastEventInfo.DriverIdentifier, lastEventInfo.StateName,
            lastEventInfo.DeviceClass, lastEventInfo.DeviceNumber);
        // ConcurrentDictionary may call the factories more than once under contention; they have
        // no side effects.
        _ = cache.AddOrUpdate(key, AddFactory, UpdateFactory, lastEventInfo);

        var key2 = new DriverEventTypeDeviceKey(lastEventInfo.DriverIdentifier, lastEventInfo.StateName,
            lastEventInfo.DeviceNumber);

        _ = cacheByDriverEventTypeDevice.AddOrUpdate(key2, AddFactory, UpdateFactory, lastEventInfo.Timestamp);
    }

    public bool TryGetLastEventTimestamp(EventInfo newEvent, [NotNullWhen(true)] out DateTimeOffset? lastEventTimestamp)
    {
        var key = new DriverStateNameDeviceKey(newEvent.DriverIdentifier, newEvent.StateName, newEvent.Class,
            newEvent.Number);
        // A cached null time returns false without asking the repository again.
        if (cache.TryGetValue(key, out var last))
        {
            lastEventTimestamp = last.Timestamp;
            return lastEventTimestamp is not null;
        }

        var fromDb = repository.GetByDriverAndStateName(newEvent.DriverIdentifier, newEvent.StateName, newEvent.Class,
            newEvent.Number);
        // A missing row becomes a null-time entry, which is also included in later flushes.
        fromDb ??= new LastEventInfo(newEvent.DriverIdentifier, newEvent.StateName, newEvent.Class, newEvent.Number,
            null);
        UpdateCache(fromDb);
        lastEventTimestamp = fromDb.Timestamp;
        return lastEventTimestamp is not null;
    }

    public DateTimeOffset? GetLastEventTimestampOrDefault(Guid driverIdentifier, string stateName,
        DriverDeviceClass deviceClass, int deviceNumber)
    {
        var key = new DriverStateNameDeviceKey(driverIdentifier, stateName, deviceClass, deviceNumber);
        if (cache.TryGetValue(key, out var last))
            return last.Timestamp;

        var fromDb = repository.GetByDriverAndStateName(driverIdentifier, stateName, deviceClass, deviceNumber);
        fromDb ??= new LastEventInfo(driverIdentifier, stateName, deviceClass, deviceNumber, null);
        UpdateCache(fromDb);
        return fromDb.Timestamp;
    }

    public async Task<DateTimeOffset?> GetLastEventTimestampOrDefaultAsync(Guid driverIdentifier, string stateName, int deviceNumber,
        CancellationToken cancellationToken)
    {
        var key = new DriverEventTypeDeviceKey(driverIdentifier, stateName, deviceNumber);
        // A hit includes a cached null, so misses are remembered here too.
        if (cacheByDriverEventTypeDevice.TryGetValue(key, out var last))
        {
            return last;
        }

        var fromDb = await repository.GetByDriverAndEventTypeAsync(driverIdentifier, stateName, deviceNumber, cancellationToken);
        if (fromDb is not null)
        {
            // Seeds both maps, using the row's device class for the fuller key.
            UpdateCache(fromDb);
            return fromDb.Timestamp;
        }

        // Nothing stored: only the coarse map remembers the null, since no device class is known.
        _ = cacheByDriverEventTypeDevice.AddOrUpdate(key, AddFactory, UpdateFactory, default(DateTimeOffset?));
        return default;
    }

    public async Task<DateTimeOffset?> GetLastEventTimestampOrDefaultAsync(long workCenterId, CancellationToken cancellationToken)
    {
        var driverIdentifier = await repository.GetDriverIdentifierAsync(workCenterId, cancellationToken);
        if (driverIdentifier is null)
            return null;

        // The cache may hold times not flushed yet, so the later of stored and cached wins.
        var stored = await repository.GetLatestByDriverAsync(driverIdentifier.Value, cancellationToken);
        // Max over nullable values skips nulls and gives null when nothing matches; times 10:00,
        // null, 10:05 give 10:05.
        var cached = cache.Values.Where(x => x.DriverIdentifier == driverIdentifier.Value).Max(x => x.Timestamp);
        // The work center id only fills the unused key parameter.
        return UpdateFactory(workCenterId, stored, cached);
    }

    public void Update(EventInfo eInfo)
    {
        UpdateCache(new LastEventInfo(eInfo.DriverIdentifier, eInfo.StateName, eInfo.Class, eInfo.Number, eInfo.TimeStamp));
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        // Cancelling ends the loop's pending delay before the source is disposed.
        disposeToken.Cancel();
        disposeToken.Dispose();
    }

    public async ValueTask DisposeAsync()
    {
        await disposeToken.CancelAsync();
        disposeToken.Dispose();
    }

    private async Task FinalFlushAsync()
    {
        try
        {
            // No token is passed, so the token that stops the loop cannot cut this last write
            // short.
            await repository.WriteAsync(cache.Values.ToArray(), CancellationToken.None);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Unable to flush cache of LastEventTimestamp");
        }
    }

    /// <summary>
    /// Record structs give value equality; state names compare ordinally and case-sensitively.
    /// </summary>
    private readonly record struct DriverEventTypeDeviceKey(Guid DriverIdentifier, string StateName, int DeviceNumber);

    private readonly record struct DriverStateNameDeviceKey(Guid DriverIdentifier, string StateName,
        DriverDeviceClass DeviceClass, int DeviceNumber);
}
