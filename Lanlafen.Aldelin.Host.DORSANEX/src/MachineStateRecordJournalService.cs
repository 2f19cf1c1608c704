/*
 * Builds the machine state record journal. A record is kept when its span overlaps the filter
 * range and its driver belongs to a work centre from GetWorkCenters. GetData from the base class
 * turns the query into rows and a count, and each row then lists every work centre on its driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStateRecordJournalService : BaseJournalService<MachineStateRecord, MachineStateRecordJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<MachineStateRecordJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
          
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            MachineStateRecordJournalViewModel[] materials;
            var driverIdentifiers = result.Keys.ToArray();
            // A record counts if it starts no later than the range end and either has no EndDate
            // yet or ends no earlier than the range start. For a 09:00 to 12:00 range, a record
            // from 08:00 to 10:00 passes, and so does a record still open since 07:00, but a
            // record that starts at 13:00 does not.
            var itemsFiltered = GetQueryable().Where(e => e.StartDate <= filter.DateTimeUntil &&
                                               (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
                                              .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

            (materials, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in materials)
            {

                row.WorkCenters = result[row.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }
            

            return new global::DORSANEX.Core.Grid.GridRequestResult<MachineStateRecordJournalViewModel>()
            {
                Data = materials,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public MachineStateRecordJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<MachineStateRecord, MachineStateRecordJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }


        #endregion


    }
}
