/*
 * Forwards every machine state event from the event source to the SignalR client without
 * filtering. Handler copies the event's fields into a response.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class MachineStateEventPostHandlerSubscription : SignalRSubscription<ISignalRClient, MachineStateChangedParams>
{
  private readonly IEventSource eventSource;
  private IDisposable subscription;

  public override void Subscribe()
  {
    // Any earlier subscription is released first, so calling Subscribe again does not deliver each
    // event twice.
    subscription?.Dispose();
    subscription = eventSource.EventsOf<MachineStateEventModel>().Subscribe(Handler);
  }

  public override void Dispose()
  {
    subscription?.Dispose();
  }

  private void Handler(MachineStateEventModel e)
  {
    Client.MachineStateChanged(new MachineStateChangedResponse
    {
      Id = e.Id,
      DriverIdentifier = e.DriverIdentifier,
      DriverStateIdentifier = e.DriverStateIdentifier,
      Number = e.Number,
      StartDate = e.StartDate,
      EndDate = e.EndDate,
      Type = e.Type
    });
  }

  public MachineStateEventPostHandlerSubscription(IEventSource eventSource, ISignalRClient client,
    MachineStateChangedParams request)
    : base(client, request)
  {
    this.eventSource = eventSource;
  }
}
