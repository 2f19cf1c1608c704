/*
 * Sends job removals for all equipment to the SignalR client. Only removal and hidden-postponement
 * actions pass the predicate. The handler ignores them while a jobs update is in progress.
 * Otherwise it sends every id of a removal action, or the single job id of a postponement.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class JobsRemovedSubscription : SignalRSubscription<ISignalRClient, JobsRemovedParams>
{
  private readonly IJobNotificationService jobNotificationService;
  private IDisposable subscription;

  public override void Subscribe()
  {
    subscription = jobNotificationService.Subscribe<JobActionBaseDto>(dto =>
      dto is JobsRemovedActionDto || dto is JobPostponedHiddenActionDto, dto =>
      {
        // While the job service reports IsUpdating, nothing is sent for this action.
        if (jobNotificationService.GetJobsUpdatingProgress().IsUpdating)
        {
          return;
        }
        
        if (dto is JobsRemovedActionDto jobsRemovedAction)
        {
          // All jobs of one removal action go out in one response. For example, jobs 10 and 11
          // give JobIds [10, 11].
          Client.JobsRemoved(new JobsRemovedResponse
          {
            JobIds = jobsRemovedAction.Jobs.Select(j => j.Id).ToArray()
          });
        }
        else
        {
          if(dto is not JobPostponedHiddenActionDto)
            return;

          Client.JobsRemoved(new JobsRemovedResponse
          {
            JobIds = [dto.Job.Id],
          });
        }
      });
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public JobsRemovedSubscription(IJobNotificationService jobNotificationService, ISignalRClient client,
    JobsRemovedParams request)
    : base(client, request)
  {
    this.jobNotificationService = jobNotificationService;
  }
}
