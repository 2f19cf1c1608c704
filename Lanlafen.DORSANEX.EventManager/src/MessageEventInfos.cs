/*
 * Wraps an array of MessageEventInfo under the "Messages" state so that a set of messages travels
 * as one event. It has no named fields: GetFields is empty and GetFieldValue always throws after
 * the error check.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.DORSANEX.EventManager
{
  [Title("title_messageEvent")]
  [EventName("Messages")]
  public class MessageEventInfos : EventInfo
  {
    [Title("title_messages")]
    public MessageEventInfo[] Messages { get; private set; }

    public override IEnumerable<string> GetFields()
      => Array.Empty<string>();

    public override object GetFieldValue(string fieldName)
    {
      ThrowIfInErrorState(fieldName);
      throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
    }

    public MessageEventInfos(Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset fireTime, DriverDeviceClass deviceClass, int number, string error, MessageEventInfo[] messages)
      : base(driverIdentifier, driverStateIdentifier, EventInfoType.Messages, "Messages", deviceClass, number, fireTime, error)
    {
      // The array is kept as passed, with no copy and no null check.
      Messages = messages;
    }
  }
}
