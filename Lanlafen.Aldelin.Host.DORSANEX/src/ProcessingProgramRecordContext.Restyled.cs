/*
 * Provides processing program records per driver and channel to RecordContextBase: a shared static
 * MemoryCache, entity-to-model mapping, the ORM window query and an alternative source from the
 * diagram cache service. ReloadCacheModelEntity updates an already cached model in place, so
 * cached windows show the new state of a record without being reloaded.
 */
using DORSANEX.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ProcessingProgramRecordContext(IDiagramCacheService diagramCacheService, IDateTimeOffsetProvider dateTimeOffsetProvider) : RecordContextBase<ProcessingProgramRecord, ProcessingProgramRecordModel, ContextKey>(dateTimeOffsetProvider), IProcessingProgramRecordContext
{
    private static readonly MemoryCache cache;

    static ProcessingProgramRecordContext()
    {
        cache = new MemoryCache("processingProgramRecordContext");
    }

    #region record's methods
    protected override MemoryCache Cache => cache;

    protected override Func<ProcessingProgramRecord, ProcessingProgramRecordModel> GetModel => r => new ProcessingProgramRecordModel(r);

    public override string ModelEventLogId => "ProcessingProgramEvent";

    /// <summary>
    /// Only replaces entries that are already cached. A record missing from every cached list is
    /// not added.
    /// </summary>
    public void ReloadCacheModelEntity(ProcessingProgramRecordModel record)
    {
        // Widens the record's span to whole local days. For example, a record from 14:30 on one
        // day to 09:00 two days later covers midnight of the first day up to midnight after the
        // last day. An open record runs until now.
        var start = new DateTimeOffset(record.StartDate.LocalDateTime.Date);
        var end = record.EndDate == null
                    ? DateTimeOffset.Now
                    : new DateTimeOffset(record.EndDate.Value.LocalDateTime.Date.AddDays(1));
        foreach (var datePeriod in GetCacheDatePeriods(start, end))
        {
            // Periods without both cache bounds have no cache key and are skipped.
            if ((datePeriod.CacheStart != null) && (datePeriod.CacheEnd != null))
            {
                var key = GetCacheKey(new ContextKey(record.DriverIdentifier, record.Number), datePeriod.CacheStart.Value,
                    datePeriod.CacheEnd.Value);
                if (cache.Contains(key))
                {
                    var entities = (List<ProcessingProgramRecordModel>)cache[key];
                    // Matching is by Id, so the new model replaces the old list element in the
                    // cached list object.
                    var index = entities.FindIndex(m => m.Id == record.Id);
                    if (index >= 0)
                    {
                        entities[index] = record;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Channel in the key is compared with Number. A record is kept if it starts before endDate and
    /// is open or ends after startDate. Results are ordered by Id.
    /// </summary>
    protected override IQueryable<ProcessingProgramRecord> GetEntityRecordsQuery(ContextKey key, DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return Query.All<ProcessingProgramRecord>()
            .Where(r => r.DriverIdentifier == key.DriverIdentifier
                     && r.Number == key.Channel
                     && r.StartDate < endDate
                     && (r.EndDate == null || r.EndDate > startDate))
            .OrderBy(r => r.Id);
    }

    /// <summary>
    /// Unless fromQuery is set, it filters the diagram cache service's events for this key with the
    /// same overlap rule. Otherwise it defers to the base class.
    /// </summary>
    protected override List<ProcessingProgramRecordModel> GetModelRecordsFromAnotherSourceOutsidePeriod(ContextKey key, CacheContextDatePeriod period, bool fromQuery = false)
    {
        if (!fromQuery)
        {
            return [..diagramCacheService
                        .GetProcessingProgramEvents(key)
                        .Where(r => r.StartDate < period.End
                                 && (r.EndDate == null || r.EndDate > period.Start))];
        }

        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period);
    }
    #endregion
}
