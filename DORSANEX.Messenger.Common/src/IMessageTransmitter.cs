/*
 * Contract for sending a message with attachments as a whole, or to a single recipient, each
 * returning its own result type.
 */
using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Common
{
    public interface IMessageTransmitter
    {
        Task<SendMessageResult> TransmitAsync(MessageWithAttachments message);
        Task<DeliveryResult> TransmitOneAsync(Recipient recipient, Message msg, Attachment[] attachments);
    }
}
