/*
 * Contract for dispatching a message with its attachments and getting back a SendMessageResult.
 */
using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Common;

public interface IMessageDispatcher
{
    Task<SendMessageResult> DispatchAsync(MessageWithAttachments msg);
}
