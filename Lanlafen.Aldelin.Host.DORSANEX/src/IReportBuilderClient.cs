namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Abstracts communication with the reporting microservice.
  /// </summary>
  public interface IReportBuilderClient
  {
    /// <summary>
    /// Creates and starts report builder.
    /// </summary>
    /// <param name="builderGuid">Unique builder Guid. Could be retrieved from its instance using implmentation-specific means.</param>
    /// <param name="reportId">Unique report Guid. Should be stored, orchestrator will want to accees a report later using it.</param>
    /// <param name="reportInfo">Report options to provide.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task StartReportAsync(Guid builderGuid, Guid reportId, ReportTaskOptions reportInfo, CancellationToken cancellationToken);
    /// <summary>
    /// Cancels a running report identified by its builder and report ids.
    /// </summary>
    Task CancelReportAsync(Guid builderGuid, Guid reportId, CancellationToken cancellationToken);

    /// <summary>
    /// Downloads resulting artifact of execution, in case if execution was successfull.
    /// </summary>
    /// <param name="builderGuid">Builder id.</param>
    /// <param name="reportId">Report id.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<ReportFile> DownloadReportAsync(Guid builderGuid, Guid reportId, CancellationToken cancellationToken);

    /// <summary>
    /// Downloads log file for the report
    /// </summary>
    /// <param name="builderGuid">Builder id.</param>
    /// <param name="reportId">Report id.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Log file.</returns>
    Task<ReportFile> DownloadLogAsync(Guid builderGuid, Guid reportId, CancellationToken cancellationToken);
  }
}
