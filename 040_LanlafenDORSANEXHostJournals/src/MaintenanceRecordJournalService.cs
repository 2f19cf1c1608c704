using System.Linq;
using DORSANEX.Core.DO.Context;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MaintenanceRecordJournalService : IBaseJournalService<MaintenanceRecordViewModel>
{
    private readonly IDatabaseContext dbContext;
    private readonly IEquipmentDataService equipmentDataService;

    #region private methods

    /// <summary>
    /// A null or empty id list means all available equipment; otherwise only the available ones
    /// among the given ids.
    /// </summary>
    private long[] GetWorkCenterIds(long[] workCenterIds)
    {
        // Ids come back only for equipment the equipment data service reports as available, so
        // unavailable ids are dropped.
        return ((workCenterIds is null || workCenterIds.Length == 0
                ? equipmentDataService.GetAvailableEquipments<EquipmentThinModel>()
                : equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds)
            )
            .Select(workCenter => workCenter.Id))
            .ToArray();
    }

    #endregion

    #region Constructors

    public MaintenanceRecordJournalService(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
    {
        this.dbContext = dbContext;
        this.equipmentDataService = equipmentDataService;
    }

    #endregion
}
