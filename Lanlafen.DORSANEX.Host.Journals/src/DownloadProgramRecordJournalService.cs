/*
 * Returns a paged journal of program download records for the selected work centers. A record is
 * kept when its timestamp lies in the inclusive range and its driver belongs to a selected work
 * center. The kept records are paged by the base GetData, and each row is then tagged with every
 * work center that shares its driver.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
 public class DownloadProgramRecordJournalService(IDatabaseContext dbContext,
  IMapperBase<DownloadProgramRecord, DownloadProgramRecordJournalViewModel> entityMapper,
  IEquipmentDataService equipmentDataService)
  : BaseJournalService<DownloadProgramRecord, DownloadProgramRecordJournalViewModel>(dbContext, entityMapper,
   equipmentDataService)
 {
  public override GridRequestResult<DownloadProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
  {
   var dataItems = GetWorkCenters(filter.ItemIds);
   // Several work centers can share one driver, so each key maps to an array of them.
   var taskGroups = dataItems.Values.GroupBy(x => x.DriverIdentifier)
    .ToDictionary(x => x.Key, x => x.ToArray());
   var driverIdentifiers = taskGroups.Keys.ToArray();
   var filteredByDateTimeRangeQueryable = GetQueryable()
    .Where(e => e.Timestamp >= filter.DateTimeFrom && e.Timestamp <= filter.DateTimeUntil);

   // Only records of the selected work centers' drivers are returned; an empty driver list returns
   // none.
   var queryable = filteredByDateTimeRangeQueryable
    .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
   var (data, totalCount) = GetData(queryable, filter);
   // The lookup cannot miss, since the query kept only drivers present in taskGroups; a row whose
   // driver serves two work centers gets both.
   foreach (var t in data)
    t.WorkCenters = taskGroups[t.DriverIdentifier].Select(x => new IdNameModel() {Id = x.Id, Name = x.Name})
     .ToArray();
   var result = new GridRequestResult<DownloadProgramRecordJournalViewModel>
   {
    Data = data,
    TotalCount = totalCount
   };
   return result;
  }
 }
}
