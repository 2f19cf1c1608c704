/*
 * Runs a background cleanup that deletes HistoryItem rows in batches of up to 10000, pausing a
 * second between batches, until a batch removes nothing, the host starts stopping, or errors
 * repeat. InnerStart launches Clear without awaiting it, so the first batch runs on the starting
 * thread and the rest continues after each delay.
 */
using DORSANEX.Core;
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Core.DO.Context;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.Base.Attributes;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Remove HistoryItems without corresponding Jobs because of missing cascade delete.
/// </summary>
[ObsoleteVersion(6, 9)]
public class RemoveHistoryItemsDalveNorRuntimeService : RuntimeBase
{
  readonly IInScopeExecutor<IDatabaseContext> dbContextExecutor;
  readonly ILogger<RemoveHistoryItemsDalveNorRuntimeService> logger;
  readonly IHostApplicationLifetime hostApplicationLifetime;
  readonly int batchSize = 10000;
  readonly TimeSpan delay = TimeSpan.FromSeconds(1);
  readonly TimeSpan delayOnError = TimeSpan.FromSeconds(30);
  readonly int errorRetryLimit = 5;

  public RemoveHistoryItemsDalveNorRuntimeService(IInScopeExecutor<IDatabaseContext> dbContextExecutor,
    ILogger<RemoveHistoryItemsDalveNorRuntimeService> logger, IHostApplicationLifetime hostApplicationLifetime)
  {
    this.dbContextExecutor = dbContextExecutor;
    this.logger = logger;
    this.hostApplicationLifetime = hostApplicationLifetime;
  }
  
  int RemoveBatch()
  {
    // Selects the first batchSize HistoryItems whose Owner id matches a Job id, loads them as a
    // list and removes them within the same executor call; the count returned drives the loop in
    // Clear.
    return dbContextExecutor.ExecuteRead(dbContext =>
    {
      // We don't want to load all items into memory.
      List<HistoryItem> historyItemsToRemove = [.. dbContext.Session.Query
        .All<HistoryItem>()
        .Join(dbContext.Session.Query.All<Job>(), i => i.Owner.Id, j => j.Id, (i, j) => i).Take(batchSize)];
      dbContext.Session.Remove(historyItemsToRemove);
      return historyItemsToRemove.Count;
    });
  }

  async Task Clear()
  {
    int errorRetries = 0;

    int nRemoved;

    while (!hostApplicationLifetime.ApplicationStopping.IsCancellationRequested)
    {
      try
      {
        nRemoved = RemoveBatch();

        if (nRemoved == 0)
        {
          logger.LogInformation("No more HistoryItems for jobs to remove.");
          return;
        }

        logger.LogInformation("Removed {RemovedHistoryItemsCount} HistoryItems for jobs.", nRemoved);

        // Only consecutive failures count toward the limit, so any successful batch resets the
        // counter.
        errorRetries = 0;

        // wait some time so we don't flood the database
        await Task.Delay(delay, hostApplicationLifetime.ApplicationStopping);
      }
      catch (OperationCanceledException)
      {
        // Cancellation of the delay during shutdown lands here and ends the loop without logging
        // an error.
        return;
      }
      catch (Exception e)
      {
        errorRetries++;

        logger.LogError(e, "Error removing HistoryItems for jobs:");
        // With a limit of 5, failures one through five wait 30 seconds and retry; the sixth in a
        // row ends the cleanup.
        if (errorRetries > errorRetryLimit)
        {
          logger.LogError("Too many consequent errors, exiting.");
          return;
        }

        // wait longer on errors
        try
        {
          await Task.Delay(delayOnError, hostApplicationLifetime.ApplicationStopping);
        }
        catch (OperationCanceledException)
        {
          return;
        }
      }

    }
  }

  protected override void InnerStart()
  {
    // ReSharper disable once AsyncVoidMethod
    Clear();
  }
}
