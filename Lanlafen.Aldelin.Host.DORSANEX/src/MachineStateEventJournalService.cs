/*
 * Builds the machine state event journal for the work centres returned by GetWorkCenters. Those
 * work centres are grouped by driver identifier, events are queried by timestamp and by those
 * drivers, and GetData from the base class turns the query into view-model rows plus a count. Each
 * row is then given every work centre that shares its driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStateEventJournalService : BaseJournalService<MachineStateEvent, MachineStateEventJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<MachineStateEventJournalViewModel> GetJournalData(JournalFilter filter)
        {
            // One driver can feed several work centres, so each key maps to an array; two centres
            // on the same driver give that key an array of two.
            var workCenters = GetWorkCenters(filter.ItemIds);
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());

            
           
            MachineStateEventJournalViewModel[] events;
            // An empty key array makes the Contains filter match nothing, so having no work
            // centres gives an empty journal.
            var driverIdentifiers = result.Keys.ToArray();
            // Both bounds are inclusive. Only events whose driver maps to a requested work centre
            // are returned.
            var itemsFiltered = GetQueryable().Where(e => e.TimeStamp >= filter.DateTimeFrom &&
                                               e.TimeStamp <= filter.DateTimeUntil)
                                              .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
            (events, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in events)
            {
               
                // The indexer throws if the row's driver is not a key; the driver filter on the
                // query limits rows to those keys.
                row.WorkCenters=result[row.DriverIdentifier].Select(x=>new  IdNameModel { Id=x.Id,Name=x.Name}).ToArray();
            }
            return new global::DORSANEX.Core.Grid.GridRequestResult<MachineStateEventJournalViewModel>()
            {
                Data = events,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public MachineStateEventJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<MachineStateEvent, MachineStateEventJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }

        #endregion


    }
}
