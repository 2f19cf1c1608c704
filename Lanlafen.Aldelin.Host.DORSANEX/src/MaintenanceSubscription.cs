/*
 * Forwards job notifications about maintenance jobs on the requested equipment to a SignalR client
 * as maintenance-on/off changes. Subscribe registers a filter with Handle, and Dispose ends that
 * registration.
 */
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Reports maintenance jobs for one piece of equipment; a running maintenance job means maintenance
/// is on.
/// </summary>
public sealed class MaintenanceSubscription
  : SignalRSubscription<ISignalRClient, MaintenanceChangedParams>
{
  private readonly IJobNotificationService jobNotificationService;
  /// <summary>
  /// Stays null until Subscribe runs, so Dispose tolerates a null value.
  /// </summary>
  private IDisposable subscription;

  private void Handle(JobActionBaseDto jobActionBaseDto)
  {
    // A job counts as maintenance on only while its status is InProgress, so any other status
    // reports off.
    Client.MaintenanceChanged(new MaintenanceChangedResponse
    {
      JobId = jobActionBaseDto.Job.Id,
      EquipmentId = Request.EquipmentId,
      IsMaintenanceOn = jobActionBaseDto.Job.Status == JobStatus.InProgress
    });
  }

  public override void Subscribe()
  {
    // The filter lets through only Maintenance-type jobs for the requested equipment, so Handle
    // receives only those.
    subscription = jobNotificationService.Subscribe<JobActionBaseDto>(
      x => x.Job?.EquipmentId == Request.EquipmentId &&
           x.Job?.JobType == OperatorEquipmentJobDtoType.Maintenance,
      Handle);
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public MaintenanceSubscription(IJobNotificationService jobNotificationService, ISignalRClient client,
    MaintenanceChangedParams request) : base(client, request)
  {
    this.jobNotificationService = jobNotificationService;
  }
}
