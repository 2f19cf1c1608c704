using DORSANEX.Core.DO.Context;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;
using System.Security.Principal;

namespace Lanlafen.DORSANEX.Host.Journals
{
    /// <summary>
    /// Builds the indicator validation record journal, scoped to the work centers the current user
    /// may see.
    /// </summary>
    public class IndicatorValidationRecordJournalService : IBaseJournalService<IndicatorValidationRecordJournalGridModel>
    {
        // Fields

        private readonly IDatabaseContext dbContext;

        private readonly IEquipmentDataService equipmentDataService;

        // Private methods

        private long[] GetWorkCenterIds(long[] workCenterIds)
        {
            // A null or empty filter means every work center available to the user; otherwise only
            // the requested ids that are also available come back, so the journal never widens
            // past the user's visibility.
            return (workCenterIds != null && workCenterIds.Length > 0)
                ? equipmentDataService.GetAvailableEquipments<EquipmentThinModel>(workCenterIds).Select(workCenter => workCenter.Id).ToArray()
                : equipmentDataService.GetAvailableEquipments<EquipmentThinModel>().Select(workCenter => workCenter.Id).ToArray();
        }

        // Constructor

        public IndicatorValidationRecordJournalService(IDatabaseContext dbContext, IEquipmentDataService equipmentDataService)
        {
            this.dbContext = dbContext;
            this.equipmentDataService = equipmentDataService;
        }
    }
}
