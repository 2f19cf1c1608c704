/*
 * Lists machine mode records for a journal grid, restricted to the drivers of the selected items
 * and to records that overlap the requested window. The query and the filter go to GetData, which
 * gives the rows and a total count. Each returned row is then given the work centers of its
 * driver.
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

public class MachineModeRecordJournalService : BaseJournalService<MachineModeRecord, MachineModeRecordJournalViewModel>
{
    public override GridRequestResult<MachineModeRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = GetWorkCenters(filter.ItemIds).Values
          .GroupBy(x => x.DriverIdentifier)
          .ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCenters.Keys.ToArray();

        var qbl = GetQueryable()
          .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
          .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
        var (entities, totalCount) = GetData(qbl, filter);

        foreach (var entity in entities) {
            // Throws for a driver missing from the work center map, which the driver filter rules
            // out.
            entity.WorkCenters = workCenters[entity.DriverIdentifier].Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<MachineModeRecordJournalViewModel>() {
          Data = entities,
          TotalCount = totalCount
        };
    }

    public MachineModeRecordJournalService(IDatabaseContext dbContext, IMapperBase<MachineModeRecord, MachineModeRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService)
      : base(dbContext, entityMapper, equipmentDataService)
    {
    }
}
