/*
 * Builds the NC sub-program event journal. Work centres from GetWorkCenters are grouped by driver
 * identifier, events are filtered by timestamp and by those drivers, and GetData from the base
 * class yields the rows and a count. Each row then receives every work centre that shares its
 * driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class NCSubProgramEventJournalService : BaseJournalService<NCSubProgramEvent, NCSubProgramEventJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<NCSubProgramEventJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
            // Each driver key maps to an array of its work centres, so two centres on one driver
            // give an array of two.
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            NCSubProgramEventJournalViewModel[] materials;
            // An empty work centre set leaves this array empty, and the Contains filter then
            // matches no events.
            var driverIdentifiers = result.Keys.ToArray();
            // Inclusive time bounds on TimeStamp, and only the work centres' drivers.
            var itemsFiltered = GetQueryable().Where(e => e.TimeStamp >= filter.DateTimeFrom &&
                                     e.TimeStamp <= filter.DateTimeUntil)
                                    .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

            (materials, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in materials)
            {

                // The lookup throws for a driver that is not a key; the driver filter above keeps
                // rows within the keys.
                row.WorkCenters = result[row.DriverIdentifier].Select(x => new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }
           

            return new global::DORSANEX.Core.Grid.GridRequestResult<NCSubProgramEventJournalViewModel>()
            {
                Data = materials,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public NCSubProgramEventJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<NCSubProgramEvent, NCSubProgramEventJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }


        #endregion
    }
}
