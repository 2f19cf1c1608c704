/*
 * Builds the processing program record journal. A record is kept when its span overlaps the filter
 * range and its driver belongs to a work centre from GetWorkCenters. The base GetData turns the
 * query into rows and a count, and each row then lists every work centre on its driver.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingProgramRecordJournalService : BaseJournalService<ProcessingProgramRecord, ProcessingProgramRecordJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<ProcessingProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
            // Each driver key holds all work centres on that driver.
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            ProcessingProgramRecordJournalViewModel[] materials;

            var driverIdentifiers = result.Keys.ToArray();
            // A record counts if it starts no later than the range end and either is still open,
            // with a null EndDate, or ends no earlier than the range start. For a 09:00 to 12:00
            // range, a record from 11:00 to 14:00 passes, while one that ended at 08:30 does not.
            var itemsFiltered = GetQueryable().Where(e => e.StartDate <= filter.DateTimeUntil &&
                                               (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
                                              .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));


            (materials, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in materials)
            {

                // The driver filter keeps each row's driver among the keys, so this indexer finds
                // an entry.
                row.WorkCenters = result[row.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }



            return new global::DORSANEX.Core.Grid.GridRequestResult<ProcessingProgramRecordJournalViewModel>()
            {
                Data = materials,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public ProcessingProgramRecordJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<ProcessingProgramRecord, ProcessingProgramRecordJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }


        #endregion
    }
}
