/*
 * Supplies machine mode records to RecordContextBase for a ContextKey of driver identifier and
 * channel number. Database rows come from GetEntityRecordsQuery and are mapped by GetModel. All
 * instances share one static MemoryCache. Outside the cached period, records are taken from
 * DiagramCacheService unless fromQuery is set, in which case the base implementation is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Caching;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using Query = Lanlafen.Orm.Query;

public partial class MachineModeRecordContext(
    DiagramCacheService diagramCacheService,
    global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider
) : RecordContextBase<MachineModeRecord, MachineModeRecordModel, ContextKey>(dateTimeOffsetProvider)
{
    /// <summary>
    /// Static, so every instance of this context reads and writes the same named cache.
    /// </summary>
    private static readonly MemoryCache cache = new("machineModeRecordContext");


    protected override MemoryCache Cache => cache;

    protected override Func<MachineModeRecord, MachineModeRecordModel> GetModel => record => new MachineModeRecordModel(
        id: record.Id,
        driverIdentifier: record.DriverIdentifier,
        driverStateIdentifier: record.DriverStateIdentifier,
        number: record.Number,
        startDate: record.StartDate,
        endDate: record.EndDate,
        mode: record.Mode
    );

    public override string ModelEventLogId => "MachineModeRecord";

    protected override List<MachineModeRecordModel> GetModelRecordsFromAnotherSourceOutsidePeriod(ContextKey key,
        CacheContextDatePeriod period, bool fromQuery = false)
    {
        if (!fromQuery)
        {
            // Overlap test: the record starts before the period ends and is either still open or
            // ends after the period starts. A record from 09:00 to 10:00 overlaps a 09:30–11:00
            // period, while one ending exactly at 09:30 does not.
            return diagramCacheService.GetMachineModeEvents(key).Where(r => r.StartDate < period.End && (r.EndDate == null || r.EndDate > period.Start)).ToList();
        }

        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period);
    }


    /// <summary>
    /// Matches driver and channel with the same overlap rule as the in-memory filter, ordered by
    /// Id.
    /// </summary>
    protected override IQueryable<MachineModeRecord> GetEntityRecordsQuery(ContextKey key,
        DateTimeOffset startDate, DateTimeOffset endDate)
        => Query.All<MachineModeRecord>()
            .Where(r => r.DriverIdentifier == key.DriverIdentifier
                        && r.Number == key.Channel
                        && r.StartDate < endDate
                        && (r.EndDate == null || r.EndDate > startDate))
            .OrderBy(r => r.Id);
}
