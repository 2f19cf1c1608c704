/*
 * Builds the machine statistics event journal. Work centres from GetWorkCenters are grouped by
 * driver identifier, events are filtered by timestamp and by those drivers, and GetData from the
 * base class maps the query to rows and a count. Each row then receives the list of work centres
 * attached to its driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStatisticsEventJournalService : BaseJournalService<MachineStatisticsEvent, MachineStatisticsEventJournalViewModel>
    {
        
        public override global::DORSANEX.Core.Grid.GridRequestResult<MachineStatisticsEventJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
          
            // Keys are driver identifiers, and each value holds every work centre on that driver,
            // so a driver shared by three centres maps to three entries.
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            MachineStatisticsEventJournalViewModel[] events;
            // With no work centres this array is empty and the query below returns no events.
            var driverIdentifiers = result.Keys.ToArray();
            // TimeStamp must fall inside the range, with both ends inclusive, and the driver must be
            // one of the work centres' drivers.
            var itemsFiltered = GetQueryable().Where(e => e.TimeStamp >= filter.DateTimeFrom &&
                                               e.TimeStamp <= filter.DateTimeUntil)
                                              .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
            (events, int? recordsFiltered) = GetData(itemsFiltered, filter);
            
            foreach (var row in events)
            {

                // The lookup throws KeyNotFoundException for a driver missing from result; the
                // driver filter keeps every row's driver among the keys.
                row.WorkCenters = result[row.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }
          
            return new global::DORSANEX.Core.Grid.GridRequestResult<MachineStatisticsEventJournalViewModel>()
            {
                Data = events,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public MachineStatisticsEventJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<MachineStatisticsEvent, MachineStatisticsEventJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }
        #endregion

    }
}
