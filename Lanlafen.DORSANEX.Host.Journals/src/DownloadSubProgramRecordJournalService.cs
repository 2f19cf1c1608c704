/*
 * Returns a paged journal of sub-program download records, built the same way as the program
 * download journal. Selected work centers are grouped by driver identifier, and records in the
 * inclusive time range whose driver is among those keys are paged by GetData. Each returned row
 * then gets the id and name of every work center sharing its driver.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Extensions;
using DORSANEX.Core.Grid;
using Lanlafen.Core;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
 public class DownloadSubProgramRecordJournalService(IDatabaseContext dbContext,
  IMapperBase<DownloadSubProgramRecord, DownloadSubProgramRecordJournalViewModel> entityMapper,
  IEquipmentDataService equipmentDataService)
  : BaseJournalService<DownloadSubProgramRecord, DownloadSubProgramRecordJournalViewModel>(dbContext, entityMapper,
   equipmentDataService)
 {
  public override GridRequestResult<DownloadSubProgramRecordJournalViewModel> GetJournalData(JournalFilter filter)
  {
   var dataItems = GetWorkCenters(filter.ItemIds);
   // For example, three work centers on two drivers become two keys, one of them holding an array
   // of two.
   var taskGroups = dataItems.Values.GroupBy(x => x.DriverIdentifier)
    .ToDictionary(x => x.Key, x => x.ToArray());
   var driverIdentifiers = taskGroups.Keys.ToArray();
   var filteredByDateTimeRangeQueryable = GetQueryable()
    .Where(e => e.Timestamp >= filter.DateTimeFrom && e.Timestamp <= filter.DateTimeUntil);

   // Only records of the selected work centers' drivers in the time range are paged; with no driver
   // identifiers the result is empty.
   var queryable = filteredByDateTimeRangeQueryable
    .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
   var (data, totalCount) = GetData(queryable, filter);
   // Every row's driver is a taskGroups key because of the driver filter above, so this indexer
   // does not throw.
   foreach (var t in data)
    t.WorkCenters = taskGroups[t.DriverIdentifier].Select(x => new IdNameModel() {Id = x.Id, Name = x.Name})
     .ToArray();
   var result = new GridRequestResult<DownloadSubProgramRecordJournalViewModel>
   {
    Data = data,
    TotalCount = totalCount
   };
   return result;
  }
 }
}
