/*
 * Binds the shared journal plumbing to downtime reason entities and their journal view model,
 * passing the context, mapper and equipment service straight to the base.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class DowntimeJournalService(
    IDatabaseContext dbContext,
    IMapperBase<DowntimeReason, DowntimeJournalViewModel> entityMapper,
    IEquipmentDataService equipmentDataService) :
    BaseJournalService<DowntimeReason, DowntimeJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
}
