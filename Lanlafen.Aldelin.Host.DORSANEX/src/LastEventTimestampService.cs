/*
 * Caches the last event timestamp for each driver state identifier in memory and mirrors it to
 * LastEventTimestamp rows. Reads try the cache first and fall back to one database query, and that
 * result is cached whether or not a row was found. Add creates the row and the cache entry. Update
 * changes the cached value at once but writes the row at most once per 30 seconds, timed by a
 * stopwatch kept in each entry.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.DO;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LastEventTimestampService(IServerDataResolver serverDataResolver) : ILastEventTimestampService
{
  /// <summary>
  /// The driver, event type and device number are first resolved to a driver state identifier; null
  /// is returned if that resolution or the timestamp lookup fails.
  /// </summary>
  public DateTimeOffset? GetLastEventTimestampOrDefault(Guid driverIdentifier, EventInfoType eventInfoType, int deviceNumber)
  {
    if (serverDataResolver.TryGetDriverStateIdentifier(driverIdentifier, eventInfoType, deviceNumber, out var driverStateIdentifier) &&
        TryGetLastEventTimestamp(driverStateIdentifier, out var lastEventTimestamp))
    {
      return lastEventTimestamp.Value;
    }

    return null;
  }

  private readonly ConcurrentDictionary<Guid, LastValue> cache = new();
  private class LastValue
  {
    public DateTimeOffset? Value { get; set; }
    public Stopwatch TimeFromLastSave { get; }

    public LastValue(Stopwatch sw)
    {
      TimeFromLastSave = sw;
    }
  }

  public bool TryGetLastEventTimestamp(Guid driverStateIdentifier, [NotNullWhen(true)] out DateTimeOffset? lastEventTimestamp)
  {
    if (cache.TryGetValue(driverStateIdentifier, out var cachedLastEventTimestamp))
    {
      lastEventTimestamp = cachedLastEventTimestamp.Value;
      return lastEventTimestamp.HasValue;
    }

    // SingleOrDefault throws if several rows share the identifier. A missing row is cached as a
    // null value, so later calls return false without querying until Add stores a value.
    var lastEventTimestampValue = Query.All<LastEventTimestamp>().SingleOrDefault(x => x.DriverStateIdentifier == driverStateIdentifier);
    lastEventTimestamp = lastEventTimestampValue?.Timestamp;

    var stopWatch = new Stopwatch();
    stopWatch.Start();
    cache[driverStateIdentifier] = new LastValue(stopWatch)
    {
      Value = lastEventTimestamp
    };
    return lastEventTimestamp.HasValue;
  }

  public void Add(Guid driverStateIdentifier, DateTimeOffset lastEventTimestamp)
  {
    cache.AddOrUpdate(driverStateIdentifier, _ =>
    {
      var stopWatch = new Stopwatch();
      stopWatch.Start();
      return new LastValue(stopWatch) { Value = lastEventTimestamp };
    }, (_, curValue) =>
    {
      // An existing entry keeps its stopwatch and restarts it, so the 30 second write throttle
      // counts from this save.
      var stopWatch = curValue.TimeFromLastSave;
      stopWatch.Restart();
      return new LastValue(stopWatch) { Value = lastEventTimestamp };
    });

    // The new LastEventTimestamp is created only for its side effect; the reference is discarded.
    _ = new LastEventTimestamp(driverStateIdentifier, lastEventTimestamp);
  }

  private static long refreshPeriod = TimeSpan.FromSeconds(30).Ticks;

  public void Update(Guid driverStateIdentifier, DateTimeOffset lastEventTimestamp)
  {
    if (cache.TryGetValue(driverStateIdentifier, out var curValue))
    {
      curValue.Value = lastEventTimestamp;
      // Example: after a save at 0 s, updates at 10 s and 31 s write the row only at 31 s. An
      // identifier absent from the cache is not updated at all.
      if (curValue.TimeFromLastSave.Elapsed.Ticks > refreshPeriod)
      {
        Query.All<LastEventTimestamp>()
          .Where(x => x.DriverStateIdentifier == driverStateIdentifier)
          .Set(x => x.Timestamp, lastEventTimestamp)
          .Update();
        curValue.TimeFromLastSave.Restart();
      }
    }
  }
}
