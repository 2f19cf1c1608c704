/*
 * Pushes job changes and removals to the SignalR client, limited to the requested equipment. A
 * predicate picks which job actions reach the handler. The handler sends nothing while a jobs
 * update is in progress. Otherwise it maps removals and hidden postponements to JobsRemoved and
 * every other action to JobChanged.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class JobsChangedSubscription : SignalRSubscription<ISignalRClient, JobChangedParams>
{
  private readonly IJobNotificationService jobNotificationService;
  private IDisposable subscription;

  public override void Subscribe()
  {
    // Removal actions always pass. Any other action passes if its job has no equipment, if its
    // equipment matches the request, or if the request has no equipment. With a request for
    // equipment 5, a job on 5 passes, a job on 7 is dropped, and a job with no equipment passes.
    // Because JobsRemovedActionDto is tested first, dto.Job is not read for removals.
    subscription = jobNotificationService.Subscribe<JobActionBaseDto>(dto =>
      dto is JobsRemovedActionDto || dto.Job.EquipmentId is null || dto.Job.EquipmentId == Request.EquipmentId
      || Request.EquipmentId is null,
      dto =>
      {
        // Actions that arrive during a jobs update are returned from without being sent.
        if (jobNotificationService.GetJobsUpdatingProgress().IsUpdating)
        {
          return;
        }
      
        if (dto is JobsRemovedActionDto jobsRemovedAction)
        {
          Client.JobsRemoved(new JobsRemovedResponse
          {
            JobIds = jobsRemovedAction.Jobs.Select(j => j.Id).ToArray()
          });
        }
        else if (dto is JobPostponedHiddenActionDto)
        {
          // A hidden postponed job is reported to the client as the removal of that single job.
          Client.JobsRemoved(new JobsRemovedResponse
          {
            JobIds = [dto.Job.Id],
          });
        }
        else
        {
          Client.JobChanged(new JobChangedResponse
          {
            Id = dto.Job.Id,
            VersionId = dto.Job.VersionId,
            WorkCenterId = dto.Job.EquipmentId,
          });
        }
      });
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public JobsChangedSubscription(IJobNotificationService jobNotificationService, ISignalRClient client, JobChangedParams request)
    : base(client, request)
  {
    this.jobNotificationService = jobNotificationService;
  }
}
