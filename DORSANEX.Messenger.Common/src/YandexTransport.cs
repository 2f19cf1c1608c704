/*
 * Sends a message to a Yandex Messenger user by login, using one send client made by
 * YandexBotClientFactory when the transport is built. When there are attachments, the message
 * carries one inline button whose server action asks for them by message id.
 */
using System.Text.Json;
using DORSANEX.Messenger.Client.Models;
using Yandex.Messenger.Transport.Clients;
using Yandex.Messenger.Transport.Models.Messenger;

namespace DORSANEX.Messenger.Common;

public sealed class YandexTransport : IMessageTransport
{
    private readonly YandexBotClient yandexBotClient;

    public YandexTransport(YandexBotClientFactory clientFactory)
    {
        // The client is created once per transport instance, so every send through this instance
        // uses the same client and the token read at that moment.
        yandexBotClient = clientFactory.CreateSendClient();
    }

    public async Task SendAsync(Recipient recipient,
                                string subject,
                                string body,
                                Attachment[] attachments,
                                string? metadata,
                                long messageId,
                                CancellationToken cancellationToken)
    {
        // With no attachments, no buttons are sent at all.
        var markup = attachments.Length == 0 ? null : CreateAttachmentsButton(messageId);
        // The subject is wrapped in ** markers and the body follows on the next line, e.g. Alert
        // and Disk full give "**Alert**\nDisk full". The cancellation token is passed on to the
        // client.
        await yandexBotClient.SendTextAsync(new SendTextRequest
        {
            Login = recipient.Contact,
            Text = $"**{subject}**\n{body}",
            SuggestButtons = markup
        }, cancellationToken);
    }

    private static SuggestButtons CreateAttachmentsButton(long messageId)
    {
        return SuggestButtons.SingleRow(buttons:
        [
            new InlineSuggestButton
            {
                Title = "Получить вложения",
                Directives =
                [
                    new Directive
                    {
                        // The anonymous object is serialised with its property name, e.g.
                        // messageId 42 gives {"messageId":42} as the get_attachments payload.
                        Type = "server_action",
                        Name = "get_attachments",
                        Payload = JsonSerializer.SerializeToElement(new { messageId })
                    }
                ]
            }
        ]);
    }
}
