/*
 * Forwards each jobs-update progress event from the job notification service to the SignalR
 * client. Subscribe attaches HandleJobsUpdateProgressChanged to the service's event, and Dispose
 * detaches the same method. Each Subscribe adds one handler and each Dispose removes one.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class JobsUpdatingProgressSubscription : SignalRSubscription<ISignalRClient, JobsUpdatingProgressChangedParams>
{
  private readonly IJobNotificationService jobNotificationService;

  public override void Subscribe()
  {
      // A method group is used so that Dispose can detach the same delegate. A fresh lambda in
      // Dispose would not match this one and could not remove it.
      jobNotificationService.OnJobsUpdateProgressChanged += HandleJobsUpdateProgressChanged;
  }

  private void HandleJobsUpdateProgressChanged(JobsUpdatingProgress progress)
  {
      Client.JobsUpdatingProgressChanged(new JobsUpdatingProgressChangedResponse
      {
          IsUpdating = progress.IsUpdating,
          Progress = progress.Progress
      });
  }

  public override void Dispose()
  {
      jobNotificationService.OnJobsUpdateProgressChanged -= HandleJobsUpdateProgressChanged;
  }

  public JobsUpdatingProgressSubscription(IJobNotificationService jobNotificationService, ISignalRClient client,
      JobsUpdatingProgressChangedParams request)
      : base(client, request)
  {
      this.jobNotificationService = jobNotificationService;
  }
}
