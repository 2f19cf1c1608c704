/*
 * Contract for one delivery channel: sends subject, body, attachments and metadata to one
 * recipient, tagged with a message id.
 */
using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Common;

public interface IMessageTransport
{
    Task SendAsync(Recipient recipient, string subject, string body,
        Attachment[] attachments,
        string metadata, long messageId,
        CancellationToken cancellationToken = default);
}
