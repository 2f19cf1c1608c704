/*
 * Answers an NC-program event journal request: the requested items' work centers are keyed by
 * driver. Events of those drivers stamped inside the filter window, inclusive at both ends, are
 * paged through the base GetData. Each returned row then gets its driver's work centers.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class NCProgramEventJournalService(
  IDatabaseContext dbContext, 
  IMapperBase<NCProgramEvent, NCProgramEventJournalViewModel> entityMapper, 
  IEquipmentDataService equipmentDataService) 
  : BaseJournalService<NCProgramEvent, NCProgramEventJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
  public override GridRequestResult<NCProgramEventJournalViewModel> GetJournalData(JournalFilter filter)
  {
    // Groups work centers by driver; only events of these drivers are listed.
    var workCenterFilter = GetWorkCenters(filter.ItemIds).Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x=>x.ToArray());
    // If no items match, this array is empty, so Contains rejects every event and the journal
    // comes back empty.
    var driverIdentifiers = workCenterFilter.Keys.ToArray();
    var query = GetQueryable()
      .Where(e => e.TimeStamp >= filter.DateTimeFrom && e.TimeStamp <= filter.DateTimeUntil)
      .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
    var (data, totalCount) = GetData(query, filter);
    foreach (var row in data) {
      // The indexer finds every row's driver because the query kept only events whose driver is
      // one of these keys.
      row.WorkCenters = workCenterFilter[row.DriverIdentifier]
        .Select(x => new IdNameModel() { Id = x.Id, Name = x.Name }).ToArray();
    }

    return new GridRequestResult<NCProgramEventJournalViewModel>() {
      Data = data,
      TotalCount = totalCount
    };
  }
}
