/*
 * Shared base for subscriptions to one kind of driver event info. Subscribe listens to change
 * events of that type, previous ones included, and keeps only those whose new value matches the
 * requested driver identifier and channel number. It passes the new value to the subclass's
 * Handle. Dispose ends the listener.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using System.Reactive.Linq;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public abstract class EventInfoBaseSubscription<TEventInfo, TParam>(
  IEventSource generalEventSource,
  ISignalRClient client,
  TParam request
)
  : SignalRSubscription<ISignalRClient, TParam>(client, request)
  where TEventInfo : EventInfo
  where TParam : EventInfoBaseSubscriptionParams
{
  private IDisposable subscription;

  public override void Subscribe() {
    subscription = generalEventSource.EventsIncludingPreviousOf<ObjectChanged<TEventInfo>>()
      .Where(x => x.NewValue.DriverIdentifier == Request.DriverIdentifier)
      .Where(x => x.NewValue.Number == Request.Channel)
      .Subscribe(x => Handle(x.NewValue));
  }

  protected abstract void Handle(TEventInfo eventInfo);

  public override void Dispose() {
    subscription?.Dispose();
  }
}
