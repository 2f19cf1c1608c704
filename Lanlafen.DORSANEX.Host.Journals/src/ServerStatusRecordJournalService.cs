/*
 * Builds a grid page of server status periods for the journal. GetJournalData maps the requested
 * work centers to their servers through GetWorkCentersWithServer. It filters status records by
 * server and by overlap with the filter range, then passes the query to the base GetData for the
 * page and the total count.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ServerStatusRecordJournalService(IDatabaseContext dbContext, IMapperBase<ServerStatusRecord, ServerStatusRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService) : BaseJournalService<ServerStatusRecord, ServerStatusRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    public override GridRequestResult<ServerStatusRecordJournalViewModel> GetJournalData(JournalFilter filter)
    {
        // Several work centers can share one server, so ids are de-duplicated; ServerId.Value
        // always holds a value here because entries without a server are removed first.
        var serverIds = GetWorkCentersWithServer(filter.ItemIds)
            .Select(x => x.ServerId.Value)
            .Distinct()
            .ToArray();

        // A status period is listed when it overlaps the range; one with no end is still current.
        var filteredQuery = GetQueryable()
            .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
            .Where(r => serverIds.Contains(r.Server.Id));

        var (data, totalCount) = GetData(filteredQuery, filter);
        return new GridRequestResult<ServerStatusRecordJournalViewModel>
        {
            Data = data,
            TotalCount = totalCount
        };
    }

    /// <summary>
    /// A null or empty id list asks the equipment service for all available equipment rather than
    /// none; work centers with no server are dropped and the result is materialised.
    /// </summary>
    protected IEnumerable<EquipmentAndServerModel> GetWorkCentersWithServer(long[]? workCenterIds) => (workCenterIds != null && workCenterIds.Any()
            ? equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>(workCenterIds.ToArray())
            : equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>())
        .Where(x => x.ServerId != null)
        .ToArray();
}
