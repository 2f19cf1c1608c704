/*
 * Sends a client each machine mode event that the base class lets through for the requested driver
 * and channel. It copies the event's identifiers, class, number, timestamp, error and mode into a
 * response.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class MachineModeEvenInfoSubscription(
  IEventSource generalEventSource,
  ISignalRClient client,
  MachineModeEventInfoChangedParams request
) : EventInfoBaseSubscription<MachineModeEventInfo, MachineModeEventInfoChangedParams>(generalEventSource, client,
  request) {
  protected override void Handle(MachineModeEventInfo eventInfo) {
    Client.MachineModeEventInfoChanged(new MachineModeEventInfoChangedResponse {
      DriverIdentifier = eventInfo.DriverIdentifier,
      DriverStateIdentifier = eventInfo.DriverStateIdentifier,
      Class = eventInfo.Class,
      Number = eventInfo.Number,
      TimeStamp = eventInfo.TimeStamp,
      Error = eventInfo.Error,
      Mode = eventInfo.Mode
    });
  }
}
