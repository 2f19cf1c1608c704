/*
 * Serves model records for a key and date range from a per-subclass MemoryCache, falling back to
 * queries. GetModelRecords asks CacheContextBase to split the range into periods, each of which
 * may be tied to a cache window. Each period is answered from a cached window, by loading and
 * caching a whole window, or by a direct query, and the results are merged by Id. Subclasses
 * supply the cache, the query and the entity-to-model mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using DORSANEX.Core.Services;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class RecordContextBase<TEntity, TModel, TKey> 
        where TModel : IHasId, IHasDatePeriod
    {
        private readonly IDateTimeOffsetProvider dateTimeOffsetProvider;

        protected abstract MemoryCache Cache { get; }

        protected abstract Func<TEntity, TModel> GetModel { get; }

        public abstract string ModelEventLogId { get; }

        public RecordContextBase(IDateTimeOffsetProvider dateTimeOffsetProvider)
        {
            this.dateTimeOffsetProvider = dateTimeOffsetProvider;
        }

        protected abstract IQueryable<TEntity> GetEntityRecordsQuery(TKey key, DateTimeOffset startDate, DateTimeOffset endDate);

        public virtual IQueryable<TEntity> GetEntityRecordsQueryable(TKey key, DateTimeOffset from, DateTimeOffset until)
        {
            return GetEntityRecordsQuery(key, from, until);
        }

        public virtual List<TModel> GetModelRecords(TKey key, DateTimeOffset dateFrom, DateTimeOffset dateUntil, bool fromQuery = false)
        {
            return GetModelRecords(key, dateFrom, dateUntil, dateTimeOffsetProvider.Now, fromQuery);
        }

        public virtual List<TModel> GetModelRecords(TKey key, DateTimeOffset dateFrom, DateTimeOffset dateUntil, DateTimeOffset now, bool fromQuery = false)
        {
            // Records spanning several periods come back once because the dictionary is keyed by
            // Id, with the last period's copy winning; the result is not sorted by date.
            var periods = CacheContextBase.GetCacheDatePeriods(dateFrom, dateUntil, now);
            var records = new Dictionary<long, TModel>();
            foreach (var period in periods)
            {
                var recs = GetEntityRecordsByPeriod(key, period, now, fromQuery);
                foreach (var record in recs)
                {
                    records[record.Id] = record;
                }
            }

            return records.Select(s => s.Value).ToList();
        }

        /// <summary>
        /// Always queries directly, neither reading nor filling the cache.
        /// </summary>
        public virtual List<TModel> GetModelRecordsFromQuery(TKey key, DateTimeOffset from, DateTimeOffset until)
        {
            return GetEntityRecordsFromQuery(key, from, until);
        }

        public void InvalidateCache()
        {
            // Keys are copied into a list first, so entries are not removed while the cache is
            // being enumerated.
            var cacheKeys = Cache.Select(kvp => kvp.Key).ToList();
            foreach (var key in cacheKeys)
            {
                Cache.Remove(key);
            }
        }

        protected virtual List<TModel> GetModelRecordsFromAnotherSourceOutsidePeriod(TKey key, CacheContextDatePeriod period, bool fromQuery = false)
        {
            // LocalDateTime turns each bound into a local DateTime, which converts back with the
            // local offset. This base version ignores fromQuery.
            return GetEntityRecordsFromQuery(key, period.Start.LocalDateTime, period.End.LocalDateTime);
        }

        private List<TModel> GetEntityRecordsByPeriod(TKey key, CacheContextDatePeriod period, DateTimeOffset now, bool fromQuery = false)
        {
            // Periods without a cache window are never cached.
            if (period.CacheStart == null || period.CacheEnd == null)
            {
                return GetModelRecordsFromAnotherSourceOutsidePeriod(key, period, fromQuery);
            }
            var currentCacheStart = period.CacheStart.Value;
            var currentCacheEnd = period.CacheEnd.Value;
            var isFullCacheRecord = period.Start == currentCacheStart && period.End == currentCacheEnd;
            var fullTimeSpan = currentCacheEnd - currentCacheStart;
            var key1 = CacheContextBase.GetCacheKey(key, currentCacheStart, currentCacheEnd);
            var cacheContainsKey = Cache.Contains(key1);
            // True when the period covers more than half of its cache window. For example, 40
            // minutes of a one-hour window gives 0.67 and loads the whole hour, while 20 minutes
            // gives 0.33 and, with no cached entry, queries just those 20 minutes.
            var isCacheReadable = (double)(period.End - period.Start).Ticks / fullTimeSpan.Ticks > 0.5;
            if (cacheContainsKey || isCacheReadable)
            {
                var recordsList = cacheContainsKey ? (List<TModel>)Cache[key1] : GetEntityRecordsFromQuery(key, currentCacheStart.LocalDateTime, currentCacheEnd.LocalDateTime);

                if (!cacheContainsKey)
                {
                    // A one-hour window expires 30 minutes after now, and any other window after 2
                    // hours; expiry counts from the now argument, not from the clock.
                    Cache.Set(key1, recordsList,
                        Math.Abs(fullTimeSpan.TotalHours - 1) < 0.001
                            ? now.AddHours(0.5)
                            : now.AddHours(2)
                    );
                }
                // A partial period keeps only the records that overlap it, open records included.
                // A full-window read returns the cached list instance itself, so any change a
                // caller makes to it shows up in later reads.
                if (!isFullCacheRecord)
                {
                    var list = recordsList.Where(r => r.StartDate < period.End && (r.EndDate is null || r.EndDate > period.Start)).ToList();
                    return list;
                }
                return recordsList;
            }
            return GetEntityRecordsFromQuery(key, period.Start.LocalDateTime, period.End.LocalDateTime);
        }

        private List<TModel> GetEntityRecordsFromQuery(TKey key, DateTimeOffset startDate,
            DateTimeOffset endDate)
        {
            var recordsQuery = GetEntityRecordsQuery(key, startDate, endDate);
            var recordsList = recordsQuery.Select(r => GetModel(r)).ToList();
            return recordsList;
        }
    }
}
