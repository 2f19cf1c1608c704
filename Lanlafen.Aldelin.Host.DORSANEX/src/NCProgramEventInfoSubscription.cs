/*
 * Sends a client each NC program event for the requested driver and channel, copying the program
 * name, status and shared event fields into a response. Unlike the other event info subscriptions,
 * this class is not sealed, so Handle can be overridden again.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class NCProgramEventInfoSubscription(
  IEventSource generalEventSource,
  ISignalRClient client,
  NCProgramEventInfoChangedParams request
) : EventInfoBaseSubscription<NCProgramEventInfo, NCProgramEventInfoChangedParams>(generalEventSource, client, request) {
  protected override void Handle(NCProgramEventInfo eventInfo) {
    Client.NCProgramEventInfoChanged(new NCProgramEventInfoChangedResponse {
      DriverIdentifier = eventInfo.DriverIdentifier,
      DriverStateIdentifier = eventInfo.DriverStateIdentifier,
      Class = eventInfo.Class,
      Number = eventInfo.Number,
      TimeStamp = eventInfo.TimeStamp,
      Error = eventInfo.Error,
      MainProgram = eventInfo.MainProgram,
      Status = eventInfo.Status
    }
    );
  }
}
