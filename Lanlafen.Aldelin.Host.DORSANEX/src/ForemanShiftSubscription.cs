/*
 * Forwards each foreman shift event from the notification service to the connected SignalR client
 * as the event's work center ids. Subscribe registers the callback, and Dispose releases the
 * handle it returned.
 */
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class ForemanShiftSubscription : SignalRSubscription<ISignalRClient, ForemanShiftChangedParams>
{
  /// <summary>
  /// Handle returned by the notifier. It stays null until Subscribe runs, so calling Dispose first
  /// does nothing.
  /// </summary>
  private IDisposable subscription;
  private readonly ForemanShiftNotificationService notifier;

  public override void Subscribe()
  {
    subscription = notifier.Subscribe(@event =>
    {
      Client.ForemanShiftChanged(new ForemanShiftChangedResponse {WorkCenterIds = @event.WorkCenterIds});
    });
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  public ForemanShiftSubscription(ForemanShiftNotificationService notifier, ISignalRClient client,
    ForemanShiftChangedParams request)
    : base(client, request)
  {
    this.notifier = notifier;
  }
}
