/*
 * Sends a client each machine state event that the base class lets through for the requested
 * driver and channel. It copies the event's identifiers, class, number, timestamp, error and state
 * type into a response.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class MachineStateEventInfoSubscription(
  IEventSource generalEventSource,
  ISignalRClient client,
  MachineStateEventInfoChangedParams request
) : EventInfoBaseSubscription<MachineStateEventInfo, MachineStateEventInfoChangedParams>(generalEventSource, client, request) {
  protected override void Handle(MachineStateEventInfo eventInfo) {
    Client.MachineStateEventInfoChanged(new MachineStateEventInfoChangedResponse {
      DriverIdentifier = eventInfo.DriverIdentifier,
      DriverStateIdentifier = eventInfo.DriverStateIdentifier,
      Class = eventInfo.Class,
      Number = eventInfo.Number,
      TimeStamp = eventInfo.TimeStamp,
      Error = eventInfo.Error,
      Type = eventInfo.Type
    });
  }
}
