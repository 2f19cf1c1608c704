/*
 * Stores and reads the last event timestamp for each driver, state name, device class and device
 * number. Reads run through `Query`. `WriteAsync` opens its own session with a tuned
 * configuration, loads every stored row into a dictionary keyed by `LastEventIdentity`, and moves
 * timestamps forward or adds rows in one transaction. `GetDriverIdentifierAsync` maps a work
 * center id to a driver identifier through `Equipment`.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Threading.Tasks.Dataflow;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.DO.Domain;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Configuration;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using DriverDeviceClass = Lanlafen.DORSANEX.Contracts.DriverDeviceClass;

namespace DORSANEX.Adapter.Core;

public class LastEventTimestampRepository : ILastEventTimestampRepository
{
    private readonly IDomainProvider domainProvider;
    private readonly SessionConfiguration configuration;

    /// <summary>
    /// Gap a new timestamp must exceed before it replaces a stored one.
    /// </summary>
    public static readonly TimeSpan MinTimestampDiff = TimeSpan.FromMilliseconds(1);

    public LastEventTimestampRepository(IDomainProvider domainProvider)
    {
        this.domainProvider = domainProvider;
        configuration = BuildConfig();
    }

    /// <summary>
    /// Works on a clone of the default session configuration with the `Discriminated` option bit
    /// masked out, so these settings apply only to sessions opened by `WriteAsync`.
    /// </summary>
    private SessionConfiguration BuildConfig()
    {
        var c = domainProvider.Domain.Configuration.Sessions.Default.Clone();
        c.Options = c.Options & ~SessionOptions.Discriminated;
        c.BatchSize = 5000;
        c.EntityChangeRegistrySize = 5000;
        c.DefaultCommandTimeout = 60 * 1000;
        return c;
    }

    public DateTimeOffset? GetByStateId(Guid driverStateIdentifier) =>
        Query.SingleOrDefault<LastEventTimestamp>(driverStateIdentifier)?.Timestamp;

    /// <summary>
    /// Matches without a device class, so the first matching row supplies the class in the result;
    /// null when no row matches.
    /// </summary>
    public async Task<LastEventInfo?> GetByDriverAndEventTypeAsync(Guid driverIdentifier, string stateName, int deviceNumber, CancellationToken cancellationToken) =>
        await Query.All<LastEventTimestamp>()
            .Where(x => x.DriverIdentifier == driverIdentifier && x.StateName == stateName && x.DeviceNumber == deviceNumber)
            .Select(x => new { x.DeviceClass, x.Timestamp })
            .FirstOrDefaultAsync(cancellationToken) is { } t
            ? new LastEventInfo(driverIdentifier, stateName, t.DeviceClass, deviceNumber, t.Timestamp)
            : null;

    public async Task WriteAsync(ICollection<LastEventInfo> data, CancellationToken token = default)
    {
        ArgumentNullException.ThrowIfNull(data);

        var session = await domainProvider.Domain.OpenSessionAsync(configuration, token);
        try
        {
            using (var scope = await session.OpenTransactionAsync(token))
            {
                // The whole table is read once so each item is looked up in memory rather than
                // queried separately.
                var existing = await session.Query.All<LastEventTimestamp>().ToDictionaryAsync(x => new LastEventIdentity(x.DriverIdentifier, x.StateName, x.DeviceClass, x.DeviceNumber), token);
                foreach (var item in data)
                {
                    // Items without a timestamp are skipped and never create or change a row.
                    if (!item.Timestamp.HasValue)
                    {
                        continue;
                    }

                    var key = new LastEventIdentity(item.DriverIdentifier, item.StateName, item.DeviceClass, item.DeviceNumber);
                    if (existing.TryGetValue(key, out var old))
                    {
                        // The row only moves forward, and only by more than `MinTimestampDiff`.
                        // With a stored 10:00:00.000, 10:00:00.001 is exactly 1 ms later and is
                        // not written, 10:00:00.002 is written, and an earlier time gives a
                        // negative gap and is ignored.
                        if (item.Timestamp - old.Timestamp > MinTimestampDiff)
                        {
                            old.Timestamp = item.Timestamp.Value;
                        }
                    }
                    else
                    {
                        // The entity is built with the session, and the result is discarded;
                        // nothing else is done with it here.
                        _ = new LastEventTimestamp(
                            session,
                            item.DriverIdentifier,
                            item.StateName,
                            item.DeviceClass,
                            item.DeviceNumber,
                            item.Timestamp.Value
                        );
                    }
                }
                // Without this call the scope is disposed uncompleted, so an exception thrown
                // inside the loop skips it.
                scope.Complete();
            }
        }
        finally
        {
            session?.Dispose();
        }
    }

    public LastEventInfo GetByDriverAndStateName(Guid driverIdentifier, string stateName, DriverDeviceClass deviceClass, int deviceNumber)
    {
        // The cast to a nullable timestamp makes a missing row give null instead of a default
        // date, and that null decides the return value below.
        var t = Query.All<LastEventTimestamp>()
            .Where(x => x.DriverIdentifier == driverIdentifier && x.StateName == stateName && x.DeviceClass == deviceClass && x.DeviceNumber == deviceNumber)
            .Select(x => (DateTimeOffset?)x.Timestamp).FirstOrDefault();

        return t != null ? new LastEventInfo(driverIdentifier, stateName, deviceClass, deviceNumber, t) : null;
    }

    /// <summary>
    /// The nullable cast lets an unknown work center id give null rather than an empty Guid.
    /// </summary>
    public async Task<Guid?> GetDriverIdentifierAsync(long workCenterId, CancellationToken cancellationToken) =>
        await Query.All<Equipment>()
            .Where(x => x.Id == workCenterId)
            .Select(x => (Guid?)x.DriverIdentifier)
            .FirstOrDefaultAsync(cancellationToken);

    /// <summary>
    /// Newest timestamp for the driver across all states and devices, or null when the driver has
    /// no rows.
    /// </summary>
    public async Task<DateTimeOffset?> GetLatestByDriverAsync(Guid driverIdentifier, CancellationToken cancellationToken) =>
        await Query.All<LastEventTimestamp>()
            .Where(x => x.DriverIdentifier == driverIdentifier)
            .OrderByDescending(x => x.Timestamp)
            .Select(x => (DateTimeOffset?)x.Timestamp)
            .FirstOrDefaultAsync(cancellationToken);

    /// <summary>
    /// A record struct compares by value, so two keys with the same four fields find the same
    /// dictionary entry.
    /// </summary>
    private record struct LastEventIdentity(Guid DriverIdentifier, string StateName, DriverDeviceClass DeviceClass, int DeviceNumber);
}
