/*
 * Builds the NC program event journal for the work centres from GetWorkCenters. The centres are
 * grouped by driver identifier, and events are selected by timestamp and by those drivers. The
 * base GetData turns the query into view-model rows and a count, after which each row is given the
 * work centres of its driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class NCProgramEventJournalService : BaseJournalService<NCProgramEvent, NCProgramEventJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<NCProgramEventJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
            // Grouping by driver lets several work centres share one driver; a key then maps to
            // all of them.
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            NCProgramEventJournalViewModel[] materials;
            // If no work centres are found, this array is empty and no events match.
            var driverIdentifiers = result.Keys.ToArray();
            // TimeStamp is bounded inclusively on both ends, and only the work centres' drivers
            // are kept.
            var itemsFiltered = GetQueryable().Where(e => e.TimeStamp >= filter.DateTimeFrom &&
                                                    e.TimeStamp <= filter.DateTimeUntil)
                                                    .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

            (materials, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in materials)
            {

                // The indexer throws if the driver is absent; the query's driver filter keeps each
                // row's driver among the keys, so one event may list several work centres.
                row.WorkCenters = result[row.DriverIdentifier].Select(x => new Lanlafen.DORSANEX.Host.Contracts.IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }



            return new global::DORSANEX.Core.Grid.GridRequestResult<NCProgramEventJournalViewModel>()
            {
                Data = materials,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public NCProgramEventJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<NCProgramEvent, NCProgramEventJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }


        #endregion
    }
}
