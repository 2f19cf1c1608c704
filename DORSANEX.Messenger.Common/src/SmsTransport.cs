/*
 * Sends a message as an SMS through whichever sender SmsSenderFactory picks for the current
 * settings.
 */
using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Common;

public class SmsTransport : IMessageTransport
{
    private readonly SmsSenderFactory smsSenderFactory;

    public SmsTransport(SmsSenderFactory smsSenderFactory)
    {
        this.smsSenderFactory = smsSenderFactory;
    }

    public async Task SendAsync(Recipient recipient,
                                string subject,
                                string body,
                                Attachment[] attachments,
                                string? metadata,
                                long messageId,
                                CancellationToken cancellationToken = default)
    {
        // The provider is looked up again on every send, not kept in the transport.
        var sender = smsSenderFactory.GetSender();
        // Subject and body are joined with CRLF, e.g. Alert and Disk full give "Alert\r\nDisk
        // full". Attachments and metadata are not sent by SMS.
        await sender.SendAsync(recipient.Contact, subject + "\r\n" + body);
    }
}
