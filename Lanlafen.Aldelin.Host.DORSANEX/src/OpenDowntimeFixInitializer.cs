/*
 * Clamps downtime reasons to their downtime record: a reason whose record has an end date, but
 * which is itself open or ends later, gets the record's end date. For example, a record ending
 * 10:00 turns a reason ending 10:05 into one ending 10:00. It runs on initialization and on each
 * start.
 */
using System.Linq;
using Microsoft.Extensions.Logging;
using Lanlafen.Orm;
using Lanlafen.Orm.Providers;
using Lanlafen.Orm.Upgrade;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Changes downtimeReasons that belong to closed downtimes
/// </summary>
[DataInitializer(nameof(OpenDowntimeFixInitializer))]
public class OpenDowntimeFixInitializer : IDataInitializer
{
  public void OnInitialize()
  {
    FixOpenDowntime();
  }

  public void OnStart()
  {
    FixOpenDowntime();
  }

  private void FixOpenDowntime()
  {
    var downtimesToFix = Query.All<DowntimeReason>().Where(downtime => downtime.DowntimeInfo.Record.EndDate.HasValue &&
      (!downtime.EndDate.HasValue || downtime.EndDate > downtime.DowntimeInfo.Record.EndDate))
      .Select(downtime => new { downtime, EndDate = downtime.DowntimeInfo.Record.EndDate })
      .ToArray();
    foreach(var downtimeToFix in downtimesToFix) {
      downtimeToFix.downtime.EndDate = downtimeToFix.EndDate;
    }
  }
}
