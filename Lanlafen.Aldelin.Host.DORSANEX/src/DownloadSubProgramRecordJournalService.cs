/*
 * Builds the download subprogram journal. It resolves the visible work centers from the filter,
 * keeps records whose driver belongs to one of them and runs the shared mapping and grid pipeline.
 * It then labels each returned row with every work center sharing its driver.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.Extensions;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DownloadSubProgramRecordJournalService(
    IDatabaseContext dbContext,
    IMapperBase<DownloadSubProgramRecord, DownloadSubProgramRecordJournalViewModel> entityMapper,
    IEquipmentDataService equipmentDataService)
    : BaseJournalService<DownloadSubProgramRecord, DownloadSubProgramRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<DownloadSubProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        var workCenters = this.GetWorkCenters(filter.ItemIds);
        // Several work centers can share one driver identifier, so each driver maps to an array
        // and a single row may list more than one work center.
        var workCentersByDriver = workCenters.Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x => x.ToArray());
        var driverIdentifiers = workCentersByDriver.Keys.ToArray();

        // Both ends of the date range are inclusive. Only entries of drivers of visible work
        // centers are returned.
        var dbQueryable = this.GetQueryable()
            .Where(e => e.Timestamp >= filter.DateTimeFrom && e.Timestamp <= filter.DateTimeUntil)
            .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));

        var (journalData, totalCount) = this.GetData(dbQueryable, filter);

        foreach (var viewModel in journalData)
        {
            // The lookup cannot miss as long as the mapper copies DriverIdentifier from the
            // entity, because the query kept only drivers present in this dictionary.
            viewModel.WorkCenters = workCentersByDriver[viewModel.DriverIdentifier]
                .Select(x => new IdNameModel { Id = x.Id, Name = x.Name }).ToArray();
        }

        return new GridRequestResult<DownloadSubProgramRecordJournalViewModel>
        {
            Data = journalData,
            TotalCount = totalCount
        };
    }
}
