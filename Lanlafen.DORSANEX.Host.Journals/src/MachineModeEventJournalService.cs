/*
 * Lists machine mode events for a journal grid, limited to the selected items and a time window,
 * and tags each event with the work centers it belongs to. The selected item ids are resolved to
 * work centers, and those work centers are grouped by driver identifier. The driver identifiers
 * then filter the query, and GetData turns it into rows and a total count. Each row then receives
 * the work centers of its driver.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MachineModeEventJournalService : BaseJournalService<MachineModeEvent, MachineModeEventJournalViewModel>
{
    public override GridRequestResult<MachineModeEventJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // Several work centers can share one driver, so each key maps to an array, and a row of
        // that driver lists all of them.
        var workCenters = GetWorkCenters(filter.ItemIds).Values
          .GroupBy(x => x.DriverIdentifier)
          .ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCenters.Keys.ToArray();

        var qbl = GetQueryable()
          .Where(e => (e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil))
          .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
        var (entities, totalCount) = GetData(qbl, filter);

        foreach (var entity in entities) {
            // Indexing the dictionary throws KeyNotFoundException for a driver with no work
            // center, which the driver filter rules out.
            entity.WorkCenters = workCenters[entity.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<MachineModeEventJournalViewModel>() {
          Data = entities,
          TotalCount = totalCount
        };
    }

    public MachineModeEventJournalService(IDatabaseContext dbContext, IMapperBase<MachineModeEvent, MachineModeEventJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
      : base(dbContext, entityMapper, equipmentDataService)
    {
    }

}
