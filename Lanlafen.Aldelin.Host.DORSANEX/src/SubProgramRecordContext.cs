/*
 * Reads sub-program records for one driver and channel through RecordContextBase, mapping each
 * entity to a SubProgramRecordModel.
 */
using System;
using System.Linq;
using DORSANEX.Core.Services;
using Lanlafen.Orm;
using System.Runtime.Caching;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SubProgramRecordContext : RecordContextBase<SubProgramRecord, SubProgramRecordModel, ContextKey>
    {
        /// <summary>
        /// Static, so every instance shares one cache, and calling InvalidateCache on any of them
        /// clears it for all.
        /// </summary>
        private static readonly MemoryCache cache =
            new MemoryCache("subProgramRecordContext", null);

        protected override MemoryCache Cache => cache;

        protected override Func<SubProgramRecord, SubProgramRecordModel> GetModel => j => new SubProgramRecordModel(j);

        public override string ModelEventLogId => "SubProgramRecordModel";

        /// <summary>
        /// Selects records that started before endDate and are either still open or ended after
        /// startDate. It matches key.Channel against the record's Number and orders the results by
        /// Id.
        /// </summary>
        protected override IQueryable<SubProgramRecord> GetEntityRecordsQuery(ContextKey key, DateTimeOffset startDate, DateTimeOffset endDate)
            => Query.All<SubProgramRecord>()
                .Where(r => r.DriverIdentifier == key.DriverIdentifier
                    && r.Number == key.Channel
                    && r.StartDate < endDate
                    && (r.EndDate == null || r.EndDate > startDate))
                .OrderBy(r => r.Id);

        public SubProgramRecordContext(IDateTimeOffsetProvider dateTimeOffsetProvider) : base(dateTimeOffsetProvider)
        {
        }
    }
}
