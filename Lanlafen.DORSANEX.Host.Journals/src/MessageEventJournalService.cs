/*
 * Answers a message-event journal request: it finds the requested items' work centers and keys
 * them by driver. It then keeps only those drivers' events that overlap the filter window, pages
 * them through the base GetData, and tags each row with its driver's work centers. An event with
 * no end time counts as still running.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Grid;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public class MessageEventJournalService(
  IDatabaseContext dbContext, 
  IMapperBase<MessageEvent, MessageEventJournalViewModel> entityMapper, 
  IEquipmentDataService equipmentDataService) 
  : BaseJournalService<MessageEvent, MessageEventJournalViewModel>(dbContext, entityMapper, equipmentDataService)
{
  public override GridRequestResult<MessageEventJournalViewModel> GetJournalData(JournalFilter filter)
  {
    // Groups work centers by driver, since one machine can serve several work centers; only events
    // of these drivers are listed.
    var workCenterFilter = GetWorkCenters(filter.ItemIds).Values.GroupBy(x => x.DriverIdentifier).ToDictionary(x => x.Key, x=>x.ToArray());
    var driverIdentifiers = workCenterFilter.Keys.ToArray();
    // Overlap test: in a 10:00–12:00 window, an event that starts at 08:00 with no end is listed,
    // but one that ends at 09:59 is not.
    var query = GetQueryable()
      .Where(e => e.TimeStamp <= filter.DateTimeUntil && (e.EndTimeStamp == null || e.EndTimeStamp >= filter.DateTimeFrom))
      .Where(r => driverIdentifiers.Contains(r.DriverIdentifier));
    var (data, totalCount) = GetData(query, filter);
    foreach (var row in data) {
      row.WorkCenters = workCenterFilter[row.DriverIdentifier]
        .Select(x => new IdNameModel() { Id = x.Id, Name = x.Name }).ToArray();
    }

    return new GridRequestResult<MessageEventJournalViewModel>() {
      Data = data,
      TotalCount = totalCount
    };
  }
}
