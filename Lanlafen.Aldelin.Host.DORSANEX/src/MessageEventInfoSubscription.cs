/*
 * Handles message events for a subscription, passing to the SignalR client only those whose number
 * matches the requested channel.
 */
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Microservice.SignalR;
using Lanlafen.DORSANEX.EventManager;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public sealed class MessageEventInfoSubscription(
  IEventSource generalEventSource,
  ISignalRClient client,
  MessageEventInfoChangedParams request
) : EventInfoBaseSubscription<MessageEventInfo, MessageEventInfoChangedParams>(generalEventSource, client, request) {
  protected override void Handle(MessageEventInfo eventInfo) {
    // Null events and events for other channels are dropped; with Request.Channel 3, an event
    // numbered 5 sends nothing.
    if (eventInfo != null && eventInfo.Number == Request.Channel) {
      // StartDate and TimeStamp both take the event's TimeStamp; EndDate takes EventEndTime.
      Client.MessageEventInfoChanged(new MessageEventInfoChangedResponse {
        DriverIdentifier = eventInfo.DriverIdentifier,
        DriverStateIdentifier = eventInfo.DriverStateIdentifier,
        Number = eventInfo.Number,
        TimeStamp = eventInfo.TimeStamp,
        StartDate = eventInfo.TimeStamp,
        EndDate = eventInfo.EventEndTime,
        Type = eventInfo.Type,
        Code = eventInfo.Code,
        Category = eventInfo.Category,
        Text = eventInfo.Text,
        Class = eventInfo.Class
      }
      );
    }
  }
}
