/*
 * Runs report generation in the background for one builder and reports progress to the proxy.
 * GenerateFile registers a cancellation source under the file guid and starts a heartbeat. It then
 * runs the caller's generator, publishing Running at the start and for each log line, and one
 * final Completed, Cancelled or Failed message. The result and the joined log go into two
 * ArtifactStorage instances that GetFile and GetLog drain, and CancelReport reaches a run through
 * the shared cancellations map until the run removes its entry.
 */
using System.Collections.Concurrent;
using DORSANEX.Kpi.Options;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace DORSANEX.Kpi.Reports;

public class LocalReportBuilder
{
    private readonly DorsanexReportsClient dorsanexReportsClient;
    private readonly Guid reportBuilderId;
    private readonly IOptionsMonitor<ReportOptions> reportOptionsMonitor;

    /// <summary>
    /// Maps each running report's file guid to its source; GenerateFile adds the entry before the
    /// work starts and removes it when the work ends, so CancelReport on a finished or unknown guid
    /// does nothing.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, CancellationTokenSource> cancellations = new();

    /// <summary>
    /// Results and logs are kept in separate stores, so fetching one does not consume the other.
    /// </summary>
    private readonly ArtifactStorage files = new();
    private readonly ArtifactStorage logs = new();

    public LocalReportBuilder(DorsanexReportsClient dorsanexReportsClient, IOptionsMonitor<ReportOptions> reportOptionsMonitor, Guid reportBuilderId)
    {
        this.dorsanexReportsClient = dorsanexReportsClient;
        this.reportBuilderId = reportBuilderId;
        this.reportOptionsMonitor = reportOptionsMonitor;
    }

    public Task<(byte[] Result, string Extension)> GenerateFile(Guid fileGuid, ReportTaskOptions reportOptions, GeneratorAction generator)
    {
        // The source is registered before Task.Run, so a cancel can take effect even before the
        // task starts; the indexer assignment replaces any source already stored under the same
        // guid.
        var ct = cancellations[fileGuid] = new CancellationTokenSource();

        // The name gets .pdf here and is re-extended later; a null Name gives "Report.pdf".
        var filename = (reportOptions.Name ?? "Report") + ".pdf";

        // The heartbeat starts outside the task, and every exit path inside the task stops it
        // before publishing a final status.
        var cancelHeartbeat = StartHeartbeat(filename, fileGuid);

        return Task.Run<(byte[] Result, string Extension)>(async () =>
        {
            CancellationToken cancellationToken = ct.Token;
            try
            {
                // This overload publishes without the report's token, so status messages still go
                // out after cancellation.
                await dorsanexReportsClient.Publish(new ReportNotification.Running
                                               {
                                                   BuilderId = reportBuilderId,
                                                   CancellationRequested = false,
                                                   Filename = filename,
                                                   Id = fileGuid
                                               }
                                              );

                // The callback shares this counter: the first message gets LineNumber 0, the
                // second 1, and so on.
                int logLine = 0;
                List<string> logLines = new();
                var result = await generator(async s =>
                                             {
                                                 // Every line is also kept for the .log artifact that
                                                 // is stored after generation.
                                                 logLines.Add(s);
                                                 await dorsanexReportsClient.Publish(new ReportNotification.Running
                                                                                {
                                                                                    BuilderId = reportBuilderId,
                                                                                    CancellationRequested = false,
                                                                                    Filename = filename,
                                                                                    Id = fileGuid,
                                                                                    LogMessages =
                                                                                    [
                                                                                        new LogMessage
                                                                                        {
                                                                                            LineNumber = logLine++,
                                                                                            Message = s
                                                                                        }
                                                                                    ]
                                                                                }
                                                                               );
                                             }
, cancellationToken);
                var extension = result.Extension;
                // Path.ChangeExtension accepts the extension with or without a dot, so with Name
                // "Sales" and extension ".xlsx", "Sales.pdf" becomes "Sales.xlsx".
                var eventualFileName = Path.ChangeExtension(filename, extension);

                // Both artifacts are stored before the success message is published, so a client
                // reacting to that message can already fetch them.
                files.Add(fileGuid, eventualFileName, result.Result);
                // The log is stored as UTF-8 text, one message per line joined with
                // Environment.NewLine, under the same base name with .log, for example
                // "Sales.log".
                logs.Add(fileGuid, Path.ChangeExtension(filename, ".log"), System.Text.Encoding.UTF8.GetBytes(string.Join(Environment.NewLine, logLines)));

                await cancelHeartbeat(); // предотвращаем race condition, когда сначала отправляется статус "Успешно завершен", а потом - MOT_ALIVE.

                await dorsanexReportsClient.Publish(new ReportNotification.CompletedSuccessfuly
                                               {
                                                   Id = fileGuid,
                                                   BuilderId = reportBuilderId,
                                                   Filename = eventualFileName
                                               }
                                              );
                return result;
            }
            catch (OperationCanceledException oce) when (oce.CancellationToken == cancellationToken)
            {
                // Reached only when the exception carries this report's token; an
                // OperationCanceledException from any other token falls to the general handler and
                // is reported as Failed.
                await cancelHeartbeat();
                await dorsanexReportsClient.Publish(new ReportNotification.Cancelled
                                               {
                                                   Id = fileGuid,
                                                   BuilderId = reportBuilderId
                                               }
                                              );
                // Rethrowing makes the returned task end as cancelled for the caller.
                throw;
            }
            catch (Exception e)
            {
                await cancelHeartbeat();
                // The error is keyed by the current culture name, for example "en-US", and holds
                // only the exception message.
                await dorsanexReportsClient.Publish(new ReportNotification.Failed
                                               {
                                                   Id = fileGuid,
                                                   BuilderId = reportBuilderId,
                                                   Errors = new Dictionary<string, string>
                                                            {
                                                                { System.Globalization.CultureInfo.CurrentCulture.Name, e.Message }
                                                            }
                                               }
                                              );
                throw;
            }
            finally
            {
                // This runs on every outcome, so a later CancelReport for this guid finds nothing.
                cancellations.TryRemove(fileGuid, out _);
            }
        });
    }

    /// <summary>
    /// Publishes an empty Running message every AlivePingIntervalSeconds until it is stopped, and
    /// returns a function that stops the loop and waits for it to finish. The interval is read
    /// once, so option changes apply only to later reports.
    /// </summary>
    private Func<Task> StartHeartbeat(string filename, Guid fileGuid)
    {
        CancellationTokenSource heartbeatCancellationTokenSource = new();
        var heartbeatCancellationToken = heartbeatCancellationTokenSource.Token;
        var pingInterval = TimeSpan.FromSeconds(reportOptionsMonitor.CurrentValue.AlivePingIntervalSeconds);
        var heartbeatTask = Task.Run(async () =>
                                     {
                                         while (!heartbeatCancellationToken.IsCancellationRequested)
                                         {
                                             try
                                             {
                                                 // Cancelling the token ends the delay with an
                                                 // exception that the catch swallows, and the while
                                                 // condition then exits the loop. The first ping goes
                                                 // out one full interval after the start.
                                                 await Task.Delay(
                                                                  pingInterval,
                                                                  heartbeatCancellationToken);
                                                 await dorsanexReportsClient.Publish(new ReportNotification.Running
                                                                                {
                                                                                    BuilderId = reportBuilderId,
                                                                                    CancellationRequested = false,
                                                                                    Filename = filename,
                                                                                    Id = fileGuid,
                                                                                    LogMessages = []
                                                                                },
                                                                                heartbeatCancellationToken
                                                                               );
                                             }
                                             catch
                                             {
                                                 // ignored
                                             }
                                         }
                                     }
                                    );

        // Awaiting the task after Cancel ensures that no heartbeat is still being sent when the
        // caller moves on.
        return async () =>
               {
                   heartbeatCancellationTokenSource.Cancel();
                   await heartbeatTask;
               };
    }

    /// <summary>
    /// This only signals the token; the run publishes Cancelled itself once the generator throws
    /// through that token.
    /// </summary>
    public void CancelReport(Guid id)
    {
        if (cancellations.TryGetValue(id, out var cancellationToken))
        {
            cancellationToken.Cancel();
        }
    }

    /// <summary>
    /// Each artifact can be fetched once; a second call returns null, as does a call made after the
    /// entry expired and another Add to the same store removed it.
    /// </summary>
    public (string Filename, byte[] Content)? GetFile(Guid id) => files.Pop(id);
    public (string Filename, byte[] Content)? GetLog(Guid id) => logs.Pop(id);

    /// <summary>
    /// The generator receives a log callback, where each call publishes a Running message before it
    /// completes, and the report's token; it returns the file bytes and their extension.
    /// </summary>
    public delegate Task<(byte[] Result, string Extension)> GeneratorAction(Func<string, Task> logMessageCallback,
                                                                            CancellationToken cancellationToken);
}
