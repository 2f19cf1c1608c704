/*
 * Returns a paged journal of downtime reasons whose period overlaps the filter's time range and
 * whose equipment is one of the selected work centers.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
 public class DowntimeJournalService(IDatabaseContext dbContext,
  IMapperBase<DowntimeReason, DowntimeJournalViewModel> entityMapper,
  IEquipmentDataService equipmentDataService)
  : BaseJournalService<DowntimeReason, DowntimeJournalViewModel>(dbContext, entityMapper,
   equipmentDataService)
 {
  public override GridRequestResult<DowntimeJournalViewModel> GetJournalData(JournalFilter filter)
  {
   // These are the keys of the map GetWorkCenters returns; with none selected, no rows match.
   var workCenterIds = GetWorkCenters(filter.ItemIds).Keys.ToArray();

   // A downtime is listed when its period overlaps the range; one with no end is still open.
   var filteredQuery = GetQueryable()
    .Where(e => e.StartDate <= filter.DateTimeUntil && (e.EndDate == null || e.EndDate >= filter.DateTimeFrom))
    .Where(r => workCenterIds.Contains(r.DowntimeInfo.Record.Equipment.Id));

   var (data, totalCount) = GetData(filteredQuery, filter);
   return new GridRequestResult<DowntimeJournalViewModel>
   {
    Data = data,
    TotalCount = totalCount
   };
  }
 }
}
