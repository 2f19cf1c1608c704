/*
 * Replays downtime closing for work center state records that have ended while some linked
 * downtime reason has no end date or ends later than the record. OnInitialize runs the same pass
 * as OnStart.
 */
using Microsoft.Extensions.Logging;
using System.Linq;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[DataInitializer(nameof(DowntimeRecoveryInitializer))]
public class DowntimeRecoveryInitializer : IDataInitializer
{
  private readonly IDowntimeAutoclassificationService downtimeAutoclassificationService;
  private readonly ILogger<DowntimeRecoveryInitializer> logger;


  public DowntimeRecoveryInitializer(IDowntimeAutoclassificationService downtimeAutoclassificationService, ILogger<DowntimeRecoveryInitializer> logger)
  {
    this.downtimeAutoclassificationService = downtimeAutoclassificationService;
    this.logger = logger;
  }


  public void OnInitialize()
  {
    OnStart();
  }

  public void OnStart()
  {
    // Distinct collapses several matching reasons of one record into a single id and end date, so
    // each record is processed once; the filter keeps EndDate non-null for the later Value access.
    var openDowntimes = Query.All<DowntimeReason>().Where(x => x.DowntimeInfo.Record.EndDate != null && (x.EndDate == null || x.EndDate > x.DowntimeInfo.Record.EndDate))
      .Select(x => new { Id = x.DowntimeInfo.Record.Id, EndDate = x.DowntimeInfo.Record.EndDate })
      .Distinct()
      .ToArray();
    foreach (var openDowntime in openDowntimes)
    {
      downtimeAutoclassificationService.ProcessDowntimeClosed(openDowntime.Id, openDowntime.EndDate!.Value);
    }
    var processedCount = openDowntimes.Length;
    if (processedCount > 0)
    {
      logger.LogInformation("Processed {Processed} work center state records with downtimes that should have been closed.", processedCount);
    }
  }
}
