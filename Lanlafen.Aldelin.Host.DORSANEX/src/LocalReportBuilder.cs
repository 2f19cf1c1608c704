/*
 * Runs report generation on the thread pool for concrete builders, which supply
 * GenerateReportAsync and the file extension. EnqueueToStartAsync registers a cancellation source
 * per report id, signals Running, awaits generation, parks the bytes in files and signals
 * completion. On error it signals Cancelled or Failed and rethrows. CancelReport works only while
 * the run is registered, and GetFile hands over a finished file once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using static System.IO.Path;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class LocalReportBuilder
  {
    protected readonly Guid reportBuilderId;
    protected readonly ConcurrentDictionary<Guid, CancellationTokenSource> cancellations = new ConcurrentDictionary<Guid, CancellationTokenSource>();
    protected readonly ConcurrentDictionary<Guid, ReportFile> files = new ConcurrentDictionary<Guid, ReportFile>();
    private readonly ILogger logger;

    public LocalReportBuilder(Guid reportBuilderId, ILogger<LocalReportBuilder> logger)
    {
      this.reportBuilderId = reportBuilderId;
      this.logger = logger;
    }

    public abstract Task<byte[]> GenerateReportAsync(ReportOptions options, CancellationToken cancellation);

    public Task EnqueueToStartAsync(
      ReportInfo reportInfo,
      ReportOptions reportOptions,
      Action<ReportNotification.Running> handleRunning,
      Action<ReportNotification.Completed> handleCompleted)
    {
      var fileGuid = reportInfo.Id;
      // The indexer replaces any source already stored for the same id.
      var ct = cancellations[fileGuid] = new CancellationTokenSource();
      return Task.Run(
        async () =>
        {
          try
          {
            // Example: "sales" becomes "sales.xlsx", while "Sales.XLSX" stays unchanged because
            // the check ignores case.
            var filename = AdjustExtension(reportOptions.Name);
            handleRunning(new ReportNotification.Running
            {
              Id = fileGuid,
              Filename = filename,
              BuilderId = reportBuilderId,
              CancellationRequested = false
            });

            var data = await GenerateReportAsync(reportOptions, ct.Token)
              .ConfigureAwait(continueOnCapturedContext: false);

            // TryAdd keeps an earlier unclaimed file with the same id and drops the new data.
            files.TryAdd(fileGuid, new ReportFile(filename, data));
            handleCompleted(new ReportNotification.CompletedSuccessfuly
            {
              Id = fileGuid,
              Filename = filename,
              BuilderId = reportBuilderId
            });
          }
          catch (Exception exc)
          {
            logger.LogError(exc, "Error generating report {ReportOptionsName}", reportOptions.Name);

            // Cancellation exceptions, directly or as the inner exception of an
            // AggregateException, count as Cancelled. So does a StorageException thrown after
            // cancellation was requested. Anything else is Failed, with its message stored under
            // "en-US".
            var bad =
              exc is OperationCanceledException
              || exc is TaskCanceledException
              || (exc is AggregateException && exc.InnerException is OperationCanceledException)
              || (exc is Lanlafen.Orm.StorageException && ct.Token.IsCancellationRequested);

            ReportNotification.Completed report = bad ? new ReportNotification.Cancelled() : new ReportNotification.Failed();
            report.Id = fileGuid;
            report.BuilderId = reportBuilderId;
            if (report is ReportNotification.Failed failed)
            {
              failed.Errors = new Dictionary<string, string>
              {
                { "en-US", exc.Message }
              };
            }

            handleCompleted(report);
            // Rethrowing faults the returned Task after handleCompleted has run.
            throw;
          }
          finally
          {
            // Runs on both success and failure, so CancelReport after the run ends does nothing.
            _ = cancellations.TryRemove(fileGuid, out _);
          }
        });
    }

    private string AdjustExtension(string filename)
    {
      if (!filename.EndsWith(ReportFileExtension, StringComparison.OrdinalIgnoreCase))
      {
        return filename + "." + ReportFileExtension;
      }

      return filename;
    }

    protected abstract string ReportFileExtension { get; }

    public void CancelReport(Guid id)
    {
      if (cancellations.TryGetValue(id, out var stop))
      {
        stop.Cancel();
      }
    }

    /// <summary>
    /// Removes the entry, so a second call returns null. Null is also returned for unknown or
    /// unfinished ids.
    /// </summary>
    public ReportFile GetFile(Guid id)
    {
      files.TryRemove(id, out var content);
      return content;
    }
  }
}
