/*
 * Builds the control program event journal. It resolves the visible work centers from the filter
 * and keeps events whose driver belongs to one of them. It then runs the shared mapping and grid
 * pipeline and tags each returned row with every work center that shares its driver.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramEventRecordJournalService(
    IDatabaseContext dbContext,
    IMapperBase<ControlProgramEventRecord, ControlProgramEventRecordJournalViewModel> entityMapper,
    IEquipmentDataService equipmentDataService)
    : BaseJournalService<ControlProgramEventRecord, ControlProgramEventRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<ControlProgramEventRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = this.GetWorkCenters(filter.ItemIds);
        // Several work centers can share one driver identifier, so each driver maps to an array
        // and a row may list more than one work center.
        var workCentersByDriver = workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCentersByDriver.Keys.ToArray();

        // Both ends of the date range are inclusive. Only entries of drivers of visible work
        // centers are returned.
        var dbQueryable = this.GetQueryable()
            .Where(e => e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil)
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (journalData, totalCount) = this.GetData(dbQueryable, filter);

        foreach (var viewModel in journalData)
        {
            // The indexer finds its key because the query admitted only drivers in this
            // dictionary, provided the mapper copies DriverIdentifier unchanged from the entity.
            viewModel.WorkCenters = workCentersByDriver[viewModel.DriverIdentifier]
                .Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<ControlProgramEventRecordJournalViewModel>
        {
            Data = journalData,
            TotalCount = totalCount
        };
    }
}
