/*
 * Supplies the machine mode details for the generic record context: its own static memory cache,
 * the conversion from entity to model, and how records overlapping a period are found.
 */
using Lanlafen.Orm;
using ContextKey = Lanlafen.Aldelin.Host.DORSANEX.ContextKey;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public partial class MachineModeRecordContext : RecordContextBase<MachineModeRecord,
        MachineModeRecordModel, ContextKey>
    {
        protected override System.Runtime.Caching.MemoryCache Cache
        {
            get { return MachineModeRecordContext.cache;}
        }

        protected override Func<MachineModeRecord, MachineModeRecordModel> GetModel
        {
            get { return (MachineModeRecord r) => new MachineModeRecordModel(r);
            }
        }

        public override string ModelEventLogId
        {
            get { return nameof(MachineModeRecord);
            }
        }

        protected override List<MachineModeRecordModel> GetModelRecordsFromAnotherSourceOutsidePeriod(
	        ContextKey key, CacheContextDatePeriod period, bool fromQuery = false)
        {
	        // With fromQuery set, defers to the base lookup with the flag cleared; otherwise it
	        // keeps the diagram cache events that overlap the period.
	        if (fromQuery)
		        return base.GetModelRecordsFromAnotherSourceOutsidePeriod(key, period, fromQuery: false);
            return diagramCacheService.GetMachineModeEvents(key)
		        .Where(r => r.StartDate < period.End && (r.EndDate is null || r.EndDate > period.Start))
		        .ToList();
        }

        protected override IQueryable<MachineModeRecord> GetEntityRecordsQuery(
            ContextKey key, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            return Query.All<MachineModeRecord>()
                .Where(r => r.DriverIdentifier == key.DriverIdentifier
                            && r.Number == key.Channel
                            && r.StartDate < endDate
                            && (r.EndDate == default(DateTimeOffset?) || r.EndDate > startDate))
                .OrderBy(r => r.Id);
        }
        public MachineModeRecordContext(DiagramCacheService diagramCacheService)
        {
	        this.diagramCacheService = diagramCacheService;
        }
        static MachineModeRecordContext()
        {
	        // Created once in the static constructor, so every instance of this context shares the
	        // same cache.
	        cache = new System.Runtime.Caching.MemoryCache("machineModeRecordContext");
        }
    }
}
