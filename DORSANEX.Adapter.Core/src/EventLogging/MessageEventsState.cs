/*
 * Holds open message records by key. The constructor copies the given dictionary, so adds and
 * removes leave the caller's dictionary unchanged.
 */
using System.Collections.Generic;

namespace DORSANEX.Adapter.Core.EventLogging;

public class MessageEventsState
{
    public Dictionary<MessageEventKey, Dto.MessageEventDto> CurrentMessages { get; } = new ();

    public MessageEventsState(Dictionary<MessageEventKey, Dto.MessageEventDto> currentMessages)
    {
        CurrentMessages = new Dictionary<MessageEventKey, Dto.MessageEventDto>(currentMessages);
    }
}
