/*
 * Supplies machine state records to RecordContextBase for a driver-and-channel ContextKey, backed
 * by a static MemoryCache shared across instances. The base class fetches rows through
 * GetEntityRecordsQuery and maps them with GetModel into MachineStateEventModel. Records outside
 * the cached period come from DiagramCacheService unless fromQuery asks for the base
 * implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Caching;
using Lanlafen.Aldelin.Host.Base;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using Query = Lanlafen.Orm.Query;

public partial class MachineStateRecordContext : RecordContextBase<MachineStateRecord, MachineStateEventModel, ContextKey>
{
    private readonly DiagramCacheService diagramCacheService;
    private readonly IDowntimeReasonService downtimeReasonService;

    /// <summary>
    /// Static and named, so every instance shares the same cache.
    /// </summary>
    private static readonly MemoryCache cache = new("machineStateRecordContext");

    protected override MemoryCache Cache => cache;

    /// <summary>
    /// Copies identity, channel, period and type fields.
    /// </summary>
    protected override Func<MachineStateRecord, MachineStateEventModel> GetModel => record =>
        new MachineStateEventModel
        (
            id: record.Id,
            driverIdentifier: record.DriverIdentifier,
            driverStateIdentifier: record.DriverStateIdentifier,
            number: record.Number,
            startDate: record.StartDate,
            endDate: record.EndDate,
            type: record.Type);

    public override string ModelEventLogId => "MachineStateEvent";


    /// <summary>
    /// Selects rows for the driver and channel whose period overlaps [startDate, endDate), with
    /// open-ended rows always overlapping, ordered by Id.
    /// </summary>
    protected override IQueryable<MachineStateRecord> GetEntityRecordsQuery(ContextKey key,
        DateTimeOffset startDate, DateTimeOffset endDate)
        => Query.All<MachineStateRecord>()
            .Where(r => r.DriverIdentifier == key.DriverIdentifier
                        && r.Number == key.Channel
                        && r.StartDate < endDate
                        && (r.EndDate == null || r.EndDate > startDate))
            .OrderBy(r => r.Id);

    protected override List<MachineStateEventModel> GetModelRecordsFromAnotherSourceOutsidePeriod(
        ContextKey key, CacheContextDatePeriod period, bool fromQuery = false)
    {
        if (!fromQuery)
        {
            // Same overlap rule applied in memory: a record counts if it starts before period.End
            // and is still open or ends after period.Start.
            return diagramCacheService.GetMachineStateEvents(key)
                .Where(r => r.StartDate < period.End &&
                            (r.EndDate == null || r.EndDate > period.Start)).ToList();
        }

        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period);
    }

    /// <summary>
    /// This overload leaves downtimeReasonService unassigned.
    /// </summary>
    public MachineStateRecordContext(
        [NotNull] DiagramCacheService diagramCacheService,
        global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider
        ) : base(dateTimeOffsetProvider)
    {
        this.diagramCacheService = diagramCacheService;
    }

    /// <summary>
    /// Stores both services; the base class receives only the time provider.
    /// </summary>
    public MachineStateRecordContext(
        [NotNull] DiagramCacheService diagramCacheService,
        [NotNull] IDowntimeReasonService downtimeReasonService,
        global::DORSANEX.Core.Services.IDateTimeOffsetProvider dateTimeOffsetProvider
    ) : base(dateTimeOffsetProvider)
    {
        this.diagramCacheService = diagramCacheService;
        this.downtimeReasonService = downtimeReasonService;
    }
}
