/*
 * Turns job action notifications into export requests. InnerStart subscribes OnJobAction, which
 * filters actions by type and routes them by job type and action type to one Export method. Each
 * Export method checks its own switch in dorsanexSettings and, if it is on, builds a request for
 * SendRequest. SendRequest passes the request to afterTransactionExecutor, whose callback resolves
 * IJobExportService and adds the request there. InnerStop disposes the subscription, so actions
 * are handled only between start and stop.
 */
using System;
using DORSANEX.Core;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.ControlProgram;
using Lanlafen.Aldelin.Host.DORSANEX;
using Lanlafen.Aldelin.Host.Security;
using DORSANEX.Core.Settings;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Сервис отправки запросов на экспорт по действиям с заданиями
  /// </summary>
  public class JobExportWatcher : RuntimeBase
  {
    /// <summary>
    /// OnJobAction checks each action's runtime type against these seven types and drops any action
    /// that fails the check.
    /// </summary>
    private readonly Type[] monitoredTypes =
    [
      typeof(JobRunnedActionDto), typeof(JobSuspendedActionDto), typeof(JobResumedActionDto),
      typeof(JobCompletedActionDto), typeof(JobProductionConfirmedActionDto), typeof(JobPostponedActionDto),
      typeof(JobsRemovedActionDto)
    ];
    private readonly IJobNotificationService jobNotificationService;
    private readonly IAfterTransactionExecutor afterTransactionExecutor;
    private readonly DorsanexSettings dorsanexSettings;
    /// <summary>
    /// Set by InnerStart and cleared by InnerStop, so it is null while the watcher is stopped.
    /// </summary>
    private IDisposable operatorSubscription;

    /// <summary>
    /// Called for both completion and suspension, so only the End export goes out on every call.
    /// Detail, overtime and suspend exports also require the job to be Completed, so a suspension
    /// sends End alone.
    /// </summary>
    private void ExportJobFinish(JobActionBaseDto.JobDto job, string userSid, DateTimeOffset timestamp)
    {
      if (dorsanexSettings.Integration.JobExport.End.Value)
        SendRequest(new JobEndExportRequest(job.Id, userSid, timestamp));

      if (dorsanexSettings.Integration.JobExport.Detail.Value)
      {
        if (job.Status == JobStatus.Completed)
          SendRequest(new JobDetailExportRequest(job.Id, userSid, timestamp));
      }

      if (dorsanexSettings.Integration.JobExport.Overtime.Value)
      {
        // ActualEnd and ActualStart are read with .Value, which throws if either is null, so a
        // Completed job must have both set. Example: planned 3600 s and actual 3601 s exports;
        // actual 3600 s does not, because the test is strictly greater than.
        if (job.Status == JobStatus.Completed && (job.ActualEnd.Value - job.ActualStart.Value).TotalSeconds > job.PlannedDuration.TotalSeconds)
            SendRequest(new JobOvertimeExportRequest(job.Id, userSid, timestamp));
      }

      // Suspend info is also limited to Production jobs, so a completed Maintenance job can yield
      // End, Detail and Overtime exports but never this one.
      if (dorsanexSettings.Integration.JobExport.SuspendInfo.Value)
      {
        if (job.Status == JobStatus.Completed && job.JobType == OperatorEquipmentJobDtoType.Production)
          SendRequest(new JobSuspendsExportRequest(job.Id, userSid, timestamp));
      }
    }

    /// <summary>
    /// Run and resume actions both come here, so a job resumed after a suspension sends another
    /// Start export with the resume action's time and user.
    /// </summary>
    private void ExportJobStart(JobActionBaseDto.JobDto job, string userSid, DateTimeOffset timestamp)
    {
      if (dorsanexSettings.Integration.JobExport.Start.Value)
        SendRequest(new JobStartExportRequest(job.Id, userSid, timestamp));
    }

    private void ExportJobConfirmProduction(JobActionBaseDto.JobDto job, Quantity quantity, ComponentConsumptionDto[] componentConsumption, string comment, string userSid, DateTimeOffset timestamp)
    {
      if (dorsanexSettings.Integration.JobExport.ConfirmProduction.Value)
        SendRequest(new JobConfirmProductionExportRequest(job.Id, quantity, componentConsumption, comment, userSid, timestamp));
    }

    /// <summary>
    /// Only Production jobs reach this, because ProcessMaintenanceJobRequest has no postpone case.
    /// </summary>
    private void ExportJobPostponed(JobActionBaseDto.JobDto job, string userSid, DateTimeOffset timestamp, long reasonId)
    {
      if (dorsanexSettings.Integration.JobExport.Postpone.Value)
        SendRequest(new JobPostponeExportRequest(job.Id, userSid, timestamp, reasonId));
    }

    /// <summary>
    /// Unlike the other exports, the request carries the whole job DTO from the removal action, and
    /// its JobId is taken from job.Id.
    /// </summary>
    private void ExportJobRemoved(JobActionBaseDto.JobDto job, string userSid, DateTimeOffset timestamp)
    {
      if (dorsanexSettings.Integration.JobExport.Remove.Value)
        SendRequest(new JobRemoveExportRequest(job, userSid, timestamp));
    }

    /// <summary>
    /// The lambda captures nothing: the executor hands the request back as its second argument,
    /// with a service provider. GetRequiredService throws if IJobExportService is not registered in
    /// that provider.
    /// </summary>
    private void SendRequest(JobExportRequestBase request)
    {
      afterTransactionExecutor.Execute((serviceProvider, a) =>
      {
        var exportService = serviceProvider.GetRequiredService<IJobExportService>();
        exportService.AddRequest(a);
      }, request);
    }

    private void OnJobAction(JobActionBaseDto action)
    {
      if (action.GetType().In(monitoredTypes)) {
        // Removal is handled before the job-type switch: one Remove export goes out for each job
        // in Jobs, whatever its type, and an empty list sends nothing.
        if (action is JobsRemovedActionDto actionRemoved) {
          foreach (var job in actionRemoved.Jobs) {
            ExportJobRemoved(job, actionRemoved.ActionUserSid, actionRemoved.ActionTime);
          }
        } else {
            // Any job type other than Production or Maintenance throws NotSupportedException out
            // of the notification handler.
            switch (action.Job.JobType) {
            case OperatorEquipmentJobDtoType.Production:
              ProcessProductionJobRequest(action);
              break;

            case OperatorEquipmentJobDtoType.Maintenance:
              ProcessMaintenanceJobRequest(action);
              break;
            default:
              throw new NotSupportedException();
          }
        }
      }
    }

    private void ProcessMaintenanceJobRequest(JobActionBaseDto action)
    {
      // Maintenance jobs only export start and finish. Postpone and production-confirm actions
      // match no case and are dropped without an export.
      switch (action) {
      case JobRunnedActionDto _:
      case JobResumedActionDto _:
        ExportJobStart(action.Job, action.ActionUserSid, action.ActionTime);
        break;
      case JobCompletedActionDto _:
      case JobSuspendedActionDto _:
        ExportJobFinish(action.Job, action.ActionUserSid, action.ActionTime);
        break;
      }
    }

    private void ProcessProductionJobRequest(JobActionBaseDto action)
    {
      switch (action) {
        case JobPostponedActionDto postponeAction:
          ExportJobPostponed(action.Job, action.ActionUserSid, action.ActionTime, postponeAction.PostponeReasonId);
          break;

        case JobRunnedActionDto _:
        case JobResumedActionDto _:
          ExportJobStart(action.Job, action.ActionUserSid, action.ActionTime);
          break;

        case JobCompletedActionDto _:
        case JobSuspendedActionDto _:
          ExportJobFinish(action.Job, action.ActionUserSid, action.ActionTime);
          break;

        case JobProductionConfirmedActionDto confirmAction:
          ExportJobConfirmProduction(action.Job, confirmAction.Quantity, confirmAction.ComponentConsumptions, confirmAction.Comment, action.ActionUserSid, action.ActionTime);
          break;
      }
    }

    protected override void InnerStart()
    {
      // The returned handle is kept so that InnerStop can end the subscription.
      operatorSubscription = jobNotificationService.Subscribe<JobActionBaseDto>(OnJobAction);
    }

    protected override void InnerStop()
    {
      // Because of the null-conditional call and the reset, a second stop, or a stop without a
      // start, does nothing.
      operatorSubscription?.Dispose();
      operatorSubscription = null;
    }

    public JobExportWatcher(IJobNotificationService jobNotificationService, IAfterTransactionExecutor afterTransactionExecutor, DorsanexSettings dorsanexSettings)
    {
      this.jobNotificationService = jobNotificationService;
      this.afterTransactionExecutor = afterTransactionExecutor;
      this.dorsanexSettings = dorsanexSettings;
    }
  }
}
