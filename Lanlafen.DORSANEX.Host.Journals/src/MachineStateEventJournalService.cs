/*
 * Lists machine state events for a journal grid, within a time window and for the selected items
 * only. Item ids become work centers, which are grouped by driver identifier, and those drivers
 * restrict the query. GetData turns the query into rows and a total count for the filter. Each row
 * is then labelled with every work center of its driver.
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

public class MachineStateEventJournalService : BaseJournalService<MachineStateEvent, MachineStateEventJournalViewModel>
{
    public override GridRequestResult<MachineStateEventJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // A driver shared by several work centers maps to all of them, so each of its rows lists
        // every one.
        var workCenters = GetWorkCenters(filter.ItemIds).Values
          .GroupBy(x => x.DriverIdentifier)
          .ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCenters.Keys.ToArray();

        // Only events of the driver identifiers resolved from the selected items are listed; none
        // resolved lists none.
        var qbl = GetQueryable()
          .Where(e => (e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil))
          .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
        var (entities, totalCount) = GetData(qbl, filter);

        foreach (var entity in entities) {
            // Throws for a driver with no work center, which the driver filter rules out.
            entity.WorkCenters = workCenters[entity.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<MachineStateEventJournalViewModel>() {
          Data = entities,
          TotalCount = totalCount
        };
    }

    public MachineStateEventJournalService(IDatabaseContext dbContext, IMapperBase<MachineStateEvent, MachineStateEventJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
      : base(dbContext, entityMapper, equipmentDataService)
    {
    }
}
