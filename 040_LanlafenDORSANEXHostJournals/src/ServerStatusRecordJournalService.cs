using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class ServerStatusRecordJournalService(IDatabaseContext dbContext, IMapperBase<ServerStatusRecord, ServerStatusRecordJournalViewModel> entityMapper, IEquipmentDataService equipmentDataService) : BaseJournalService<ServerStatusRecord, ServerStatusRecordJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
    /// <summary>
    /// Null or empty ids mean all available equipment; only entries with a server id are kept, and
    /// the result is materialized once.
    /// </summary>
    protected IEnumerable<EquipmentAndServerModel> GetWorkCentersWithServer(long[]? workCenterIds) => (workCenterIds != null && workCenterIds.Any()
            ? equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>(workCenterIds.ToArray())
            : equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>())
        .Where(x => x.ServerId != null)
        .ToArray();
}
