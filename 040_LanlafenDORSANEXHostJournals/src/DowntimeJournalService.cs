using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
 /// <summary>
 /// No override: the downtime journal uses the base class's journal behaviour unchanged.
 /// </summary>
 public class DowntimeJournalService(IDatabaseContext dbContext,
  IMapperBase<DowntimeReason, DowntimeJournalViewModel> entityMapper,
  IEquipmentDataService equipmentDataService)
  : BaseJournalService<DowntimeReason, DowntimeJournalViewModel>(dbContext, entityMapper,
   equipmentDataService)
 {
 }
}
