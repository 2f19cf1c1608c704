/*
 * Record context for subprogram records keyed by driver and channel. It supplies a static
 * MemoryCache shared by all instances, the mapping from entity to SubProgramRecordModel, and the
 * ORM query that RecordContextBase runs for a time window. It overrides no alternative record
 * source.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using DORSANEX.Core.Services;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubProgramRecordContext(IDateTimeOffsetProvider dateTimeOffsetProvider) : RecordContextBase<SubProgramRecord, SubProgramRecordModel, ContextKey>(dateTimeOffsetProvider)
{
    private static readonly MemoryCache cache;

    static SubProgramRecordContext()
    {
        cache = new MemoryCache("subProgramRecordContext");
    }

    protected override MemoryCache Cache => cache;

    protected override Func<SubProgramRecord, SubProgramRecordModel> GetModel => j => new SubProgramRecordModel(j);

    public override string ModelEventLogId => "SubProgramRecordModel";

    /// <summary>
    /// Number must equal key.Channel. A record overlaps the window if it started before endDate and
    /// is still open or ended after startDate. Results are ordered by Id.
    /// </summary>
    protected override IQueryable<SubProgramRecord> GetEntityRecordsQuery(ContextKey key, DateTimeOffset startDate, DateTimeOffset endDate)
    {
        return Query.All<SubProgramRecord>()
            .Where(r => r.DriverIdentifier == key.DriverIdentifier
                     && r.Number == key.Channel
                     && r.StartDate < endDate
                     && (r.EndDate == null || r.EndDate > startDate))
            .OrderBy(r => r.Id);
    }
}
