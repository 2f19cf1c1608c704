/*
 * Server status record journal that keeps the base class's journal query and adds a helper
 * fetching available equipment together with server data, optionally narrowed to given work centre
 * ids.
 */
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Security;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ServerStatusRecordJournalService : BaseJournalService<ServerStatusRecord, ServerStatusRecordJournalViewModel>
    {
        protected IEnumerable<EquipmentAndServerModel> GetWorkCentersWithServer(long[] workCenterIds)
        {
          
            // Null and empty id arrays both fall through to the parameterless overload, so new
            // long[0] behaves like null. ToArray runs the fetch once, so enumerating the result
            // later does not repeat the call.
            return (workCenterIds != null && workCenterIds.Any() ? equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>(workCenterIds?.ToArray()):
                equipmentDataService.GetAvailableEquipments<EquipmentAndServerModel>()).ToArray();
        }

#region Constructors
        public ServerStatusRecordJournalService(global::DORSANEX.Core.DO.Context.IDatabaseContext dbContext,
            global::DORSANEX.Core.DO.Repository.IMapperBase<ServerStatusRecord, ServerStatusRecordJournalViewModel> entityMapper,
            IEquipmentDataService equipmentDataService)
            : base(dbContext, entityMapper, equipmentDataService)
        {
        }
#endregion

    }
}
