/*
 * Keeps an in-memory cache of downtime reasons per equipment, covering the days from a cutoff two
 * days before today's start. GetData rejects ranges starting at or before that cutoff. On first
 * use for an equipment, it loads that equipment's items from the joined ORM query, then returns
 * the items that overlap the requested range, ordered by start. Notifier callbacks, subscribed in
 * the constructor, apply created, changed and removed actions, but only to caches already loaded.
 * A background loop, also started in the constructor, removes and disposes caches not read within
 * the last hour. Each equipment cache wraps a MemoryCache whose entries expire once they fall
 * behind the cutoff.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using DORSANEX.Core.Services;
using Microsoft.Extensions.Logging;
using Lanlafen.Core;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class OperatorDowntimeCacheService
  {
    /// <summary>
    /// Number of whole days before today's start that the cache covers; it sets both the GetData
    /// cutoff and item expiry.
    /// </summary>
    private const int CacheDays = 2;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly ILogger<OperatorDowntimeCacheService> logger;

    public OperatorDowntimeCacheService(
      DowntimeReasonNotifier downtimeReasonNotifier,
      IDateTimeOffsetProvider timeProvider,
      ILogger<OperatorDowntimeCacheService> logger)
    {
      this.timeProvider = timeProvider;
      this.logger = logger;
      // Actions for equipment not yet loaded are skipped in HandleUpdateDowntime; that data is
      // read from the database on the first GetData instead.
      downtimeReasonNotifier.Subscribe(HandleUpdateDowntime);
      // Field initializers run before this body, so the loop already sees the one-hour
      // equipmentItemCacheDuration. The loop has no exit; ScheduledClearing catches its own
      // exceptions, so a failure is logged rather than ending the loop.
      Task.Factory.StartNew(async () =>
      {
        while (true)
        {
          await Task.Delay(equipmentItemCacheDuration);
          ScheduledClearing();
        }
      });
    }

    public IEnumerable<DowntimeCacheItem> GetData(long equipmentId, DateTimeOffset dateFrom, DateTimeOffset dateUntil)
    {
      // Example: if now is day 10 at 15:00, the cutoff is day 8 at 00:00. Any dateFrom at or
      // before that time throws.
      if (dateFrom <= GetMinValidCacheDate()) {
        throw new InvalidOperationException("You shouldn't use OperatorCacheService for getting old data");
      }

      if (dateFrom > dateUntil) {
        return Array.Empty<DowntimeCacheItem>();
      }

      var cache = GetOrAddEquipmentCache(equipmentId);
      var items = cache.GetItems(timeProvider.Now);
      // Keeps items that start before dateUntil and are either open or end after dateFrom.
      // GetItems also stamps LastGetDate, which spares the cache from the next clearing pass.
      return items.Where(x => x.StartDate < dateUntil && (x.EndDate == null || x.EndDate > dateFrom)).OrderBy(x => x.StartDate);
    }

    public void ClearCache(long equipmentId)
    {
      // Once the entry is removed, the next GetData for this equipment rebuilds it from the
      // database.
      if (equipmentCache.TryRemove(equipmentId, out var dbItem)) {
        dbItem.Dispose();
      }
    }

    private readonly TimeSpan equipmentItemCacheDuration = TimeSpan.FromHours(1);
    private readonly ConcurrentDictionary<long, EquipmentCacheItem> equipmentCache = new ConcurrentDictionary<long, EquipmentCacheItem>();

    private DateTimeOffset GetMinValidCacheDate()
    {
      return GetNow().StartOfDay().AddDays(-CacheDays);
    }

    private DateTimeOffset GetNow()
    {
      return timeProvider.Now;
    }

    private EquipmentCacheItem GetOrAddEquipmentCache(long equipmentId)
    {
      if (equipmentCache.ContainsKey(equipmentId)) {
        return equipmentCache[equipmentId];
      }

      // On a miss, the cache is filled with items that end after the cutoff or are still open, in
      // start order. The cache is then stored, replacing any entry added for the same id in the
      // meantime.
      var cache = new EquipmentCacheItem(equipmentId);
      var minDate = GetMinValidCacheDate();
      GetDataFromQuery(equipmentId).Where(x => x.EndDate > minDate || x.EndDate == null).OrderBy(x => x.StartDate).ToArray().ForEach(cache.AddOrUpdateItem);
      equipmentCache.AddOrUpdate(equipmentId, _ => cache, (_, __) => cache);
      return cache;
    }

    private IQueryable<DowntimeCacheItem> GetDataFromQuery(long equipmentId)
    {
      // The equipment filter tests the projected EquipmentId, which comes from the equipment of
      // the joined state record.
      return Query.All<DowntimeReason>()
                  .LeftJoin(Query.All<DowntimeInfo>(),
                    left => left.DowntimeInfo,
                    right => right,
                    (reason, downtimeInfo) => new {reason, downtimeInfo})
                  .LeftJoin(Query.All<EquipmentStateRecord>(),
                    left => left.downtimeInfo.Record,
                    right => right,
                    (left, record) => new {left.reason, left.downtimeInfo, record})
                  .Select(x => new DowntimeCacheItem
                   {
                     Id = x.reason.Id,
                     StartDate = x.reason.StartDate,
                     EndDate = x.reason.EndDate,
                     Status = x.reason.Status,
                     OperatorComment = x.reason.OperatorComment,
                     RecordId = x.record.Id,
                     RecordType = x.record.Type,
                     EquipmentId = x.record.Equipment.Id,
                     ReferenceBookReasonId = x.reason.Reason.Id
                   })
                  .Where(x => x.EquipmentId == equipmentId);
    }

    private void HandleUpdateDowntime(DowntimeReasonActionDto action)
    {
      if (!equipmentCache.TryGetValue(action.EquipmentId, out var cache)) {
        return;
      }

      // Reasons that ended at or before the cutoff are ignored, because GetData never serves that
      // range.
      var minDate = GetMinValidCacheDate();
      if (action.EndDate != null && action.EndDate <= minDate) {
        return;
      }

      // Created and changed actions both overwrite the entry with the same Id, so a change
      // replaces the whole cached item.
      if (action is DowntimeReasonCreatedActionDto or DowntimeReasonChangedActionDto) {
        var newNodeItem = new DowntimeCacheItem {
          Id = action.Id,
          StartDate = action.StartDate,
          EndDate = action.EndDate,
          Status = action.Status,
          OperatorComment = action.OperatorComment,
          RecordId = action.RecordId,
          RecordType = action.RecordType,
          EquipmentId = action.EquipmentId,
          ReferenceBookReasonId = action.ReasonId,
        };

        cache.AddOrUpdateItem(newNodeItem);
      }
      else if (action is DowntimeReasonRemovedActionDto) {
        cache.RemoveItem(action.Id);
      }
      else {
        throw new NotImplementedException("Unknown inheritor type of DowntimeReasonActionDto");
      }
    }

    private void ScheduledClearing()
    {
      try {
        // Example: at 12:00 minGetDate is 11:00, so caches last read at or before 11:00 are
        // cleared. ToArray snapshots the keys before ClearCache changes the dictionary.
        var minGetDate = GetNow().Add(-equipmentItemCacheDuration);
        equipmentCache.Where(x => x.Value.LastGetDate <= minGetDate).Select(x => x.Key).ToArray().ForEach(ClearCache);
      }
      catch (Exception e) {
        logger.LogError(e, "DowntimeCacheService scheduledClearing is failed");
      }
    }

    private class EquipmentCacheItem : IDisposable
    {
      private readonly MemoryCache cache;
      public DateTimeOffset LastGetDate { get; private set; }

      public EquipmentCacheItem(long equipmentId)
      {
        // MinValue marks a cache that has never been read; a clearing pass removes it unless
        // GetItems runs first.
        LastGetDate = DateTimeOffset.MinValue;
        cache = new MemoryCache($"equipmentCacheItem_{equipmentId}");
      }

      private string GetItemKey(long id)
      {
        return id.ToString();
      }

      public IEnumerable<DowntimeCacheItem> GetItems(DateTimeOffset timestamp)
      {
        LastGetDate = timestamp;
        return cache.Select(x => x.Value).OfType<DowntimeCacheItem>();
      }

      public void AddOrUpdateItem(DowntimeCacheItem item)
      {
        // Closed items expire at the midnight ending the day CacheDays after their end day, when they
        // fall behind the GetData cutoff. For example, an end on day 5 at 14:00 expires at midnight
        // starting day 8. Open items never expire.
        var absoluteExpirationTime = item.EndDate.HasValue ? item.EndDate.Value.AddDays(CacheDays + 1).StartOfDay() : DateTimeOffset.MaxValue;
        // The key is the item Id, so setting an item again replaces both the earlier entry and its
        // expiry time.
        cache.Set(GetItemKey(item.Id), item, absoluteExpirationTime, null);
      }

      public void RemoveItem(long itemId)
      {
        cache.Remove(GetItemKey(itemId));
      }

      public void Dispose()
      {
        cache.Dispose();
        LastGetDate = DateTimeOffset.MinValue;
      }
    }
  }
}
