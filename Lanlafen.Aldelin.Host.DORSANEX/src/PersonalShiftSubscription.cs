/*
 * Forwards each personal shift notification to the SignalR client as its work center ids.
 * Subscribe registers a callback with the notification service and keeps the handle so that
 * Dispose can release it. The callback logs client errors and swallows them.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class PersonalShiftSubscription : SignalRSubscription<ISignalRClient, PersonalShiftChangedParams>
{
  /// <summary>
  /// Null until Subscribe runs, so calling Dispose before that does nothing.
  /// </summary>
  private IDisposable subscription;
  private readonly PersonalShiftNotificationService personalShiftNotificationService;
  private readonly ILogger<PersonalShiftSubscription> logger;

  public override void Subscribe()
  {
    subscription = personalShiftNotificationService.Subscribe(action =>
    {
      try
      {
        Client.PersonalShiftChanged(new PersonalShiftChangedResponse
          {WorkCenterIds = action.WorkCenterIds});
      }
      catch (Exception e)
      {
        logger.LogError(e, "Error");
      }
    });
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public PersonalShiftSubscription(PersonalShiftNotificationService personalShiftNotificationService,
    ILogger<PersonalShiftSubscription> logger, ISignalRClient client, PersonalShiftChangedParams request)
    : base(client, request)
  {
    this.personalShiftNotificationService = personalShiftNotificationService;
    this.logger = logger;
  }
}
