using System;
using System.Linq;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public partial class EquipmentSummaryService
  {
    /// <summary>
    /// Counts the work center's downtime reason segments still on the default reason (status
    /// Active) that overlap from..until, in the states the work center classifies as downtime.
    /// </summary>
    public int GetUnclassifiedDowntimesCount(long workCenterId, DateTimeOffset from, DateTimeOffset until)
    {
      var classifiedStates = downtimeReasonService.GetDowntimeClassifiedStates(workCenterId);
      return Query.All<DowntimeReason>()
        .Where(reason => reason.Equipment.Id == workCenterId
          && reason.Status == DowntimeStatus.Active
          && reason.StartDate < until
          && (reason.EndDate == null || reason.EndDate > from)
          && classifiedStates.Contains(reason.DowntimeInfo.Record.Type))
        .Count();
    }
  }
}
