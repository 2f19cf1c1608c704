/*
 * Supplies processing program records to RecordContextBase for a driver-and-channel ContextKey,
 * using a static MemoryCache shared by all instances. Besides the usual query and mapping
 * overrides, it can push an updated record into every cached day period that the record spans.
 * Outside the cached period, records are read from IDiagramCacheService unless fromQuery is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using Query = Lanlafen.Orm.Query;

/// <summary>
/// Exposes only the cache refresh, so callers can update cached models without the rest of the
/// record context.
/// </summary>
public interface IProcessingProgramRecordContext
{
    public void ReloadCacheModelEntity(ProcessingProgramRecordModel record);
}
public class ProcessingProgramRecordContext(
    IDiagramCacheService diagramCacheService,
    global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider)
    : RecordContextBase<ProcessingProgramRecord, ProcessingProgramRecordModel, ContextKey>(dateTimeOffsetProvider),
        IProcessingProgramRecordContext
{
    private static readonly MemoryCache cache = new("processingProgramRecordContext");

    protected override MemoryCache Cache => cache;

    protected override Func<ProcessingProgramRecord, ProcessingProgramRecordModel> GetModel =>
        r => new ProcessingProgramRecordModel(r);
    public override string ModelEventLogId => "ProcessingProgramEvent";
    
    /// <summary>
    /// Обновление общего кэша из частного кэша сессии
    /// </summary>
    public void ReloadCacheModelEntity(ProcessingProgramRecordModel record)
    {
        // Widens the record to whole local days, from midnight of its start day to midnight after
        // its end day. An open record extends to now instead. For example, a record from 14:00 to
        // 09:00 the next day covers both full days.
        var startDate = record.StartDate.LocalDateTime.Date;
        var endDate = record.EndDate.HasValue
            ? (DateTimeOffset)record.EndDate.Value.LocalDateTime.Date.AddDays(1)
            : DateTimeOffset.Now;
        
        // Splits that range into the cache's date periods and keeps only those with both bounds.
        // Each period is turned into the cache key used for this record's driver and channel.
        var cachekeys = CacheContextBase.GetCacheDatePeriods(startDate, endDate)
            .Where(x => x.CacheStart.HasValue && x.CacheEnd.HasValue)
            .Select(x => CacheContextBase.GetCacheKey(new ContextKey(record.DriverIdentifier, record.Number), x.CacheStart.Value,
                x.CacheEnd.Value))
            .ToArray();

        foreach (string cacheKey in cachekeys)
        {
            // Only entries already in the cache are touched, and missing keys are not created.
            // Within an entry the model with the same Id is replaced in the cached list itself. A
            // record absent from the list is not added.
            if (cache.Contains(cacheKey))
            {
                var cachedRecords = (List<ProcessingProgramRecordModel>)cache[cacheKey];
                var index = cachedRecords.FindIndex(m => m.Id == record.Id);
                if (index >= 0) cachedRecords[index] = record;
            }
        }
    }

    /// <summary>
    /// Selects rows for the driver and channel whose period overlaps [startDate, endDate), where
    /// rows with no EndDate count as overlapping, ordered by Id.
    /// </summary>
    protected override IQueryable<ProcessingProgramRecord> GetEntityRecordsQuery(ContextKey key,
        DateTimeOffset startDate, DateTimeOffset endDate)
        => Query.All<ProcessingProgramRecord>()
            .Where(r => r.DriverIdentifier == key.DriverIdentifier
                        && r.Number == key.Channel
                        && r.StartDate < endDate
                        && (r.EndDate == null || r.EndDate > startDate))
            .OrderBy(r => r.Id);

    protected override List<ProcessingProgramRecordModel> GetModelRecordsFromAnotherSourceOutsidePeriod(
        ContextKey key, CacheContextDatePeriod period, bool fromQuery = false)
    {
        if (!fromQuery)
        {
            // Keeps diagram-cache events that start before period.End and are open or end after
            // period.Start.
            return diagramCacheService.GetProcessingProgramEvents(key)
                .Where(r => r.StartDate < period.End &&
                            (r.EndDate == null || r.EndDate > period.Start)).ToList();
        }

        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period);
    }
}
