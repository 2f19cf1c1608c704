/*
 * Builds the signal record journal. Work centres from GetWorkCenters are grouped by driver
 * identifier, and signals are filtered by date and by those drivers. GetData from the base class
 * produces the view-model rows and a count, and each row is then given every work centre on its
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
    public class SignalRecordJournalService : BaseJournalService<SignalRecord, SignalRecordJournalViewModel>
    {
        public override global::DORSANEX.Core.Grid.GridRequestResult<SignalRecordJournalViewModel> GetJournalData(JournalFilter filter)
        {
            var workCenters = GetWorkCenters(filter.ItemIds);
            // Keys are driver identifiers, and each value lists every work centre on that driver,
            // so a shared driver maps to several entries.
            var result =
            workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
            SignalRecordJournalViewModel[] materials;
            // With no work centres this array is empty and no signals match.
            var driverIdentifiers = result.Keys.ToArray();
            // Signals are filtered on Date with both bounds inclusive, and on the work centres'
            // drivers.
            var itemsFiltered = GetQueryable().Where(e => e.Date >= filter.DateTimeFrom &&
                                     e.Date <= filter.DateTimeUntil)
                                    .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
            (materials, int? recordsFiltered) = GetData(itemsFiltered, filter);

            foreach (var row in materials)
            {

                // The indexer throws KeyNotFoundException for a missing driver; the driver filter
                // on the query keeps rows within the keys.
                row.WorkCenters = result[row.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
            }
            

            return new global::DORSANEX.Core.Grid.GridRequestResult<SignalRecordJournalViewModel>()
            {
                Data = materials,

                TotalCount = recordsFiltered,
            };

        }

        #region Constructors
        public SignalRecordJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<SignalRecord, SignalRecordJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }


        #endregion
    }
}
