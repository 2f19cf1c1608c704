/*
 * Sends a message to a Telegram chat whose numeric id is the recipient's contact. When there are
 * attachments it adds a button built by ReplyMarkupBuilder.
 */
using DORSANEX.Messenger.Client.Models;
using Microsoft.Extensions.Logging;
using Telegram.Bot;
using Telegram.Bot.Types;

namespace DORSANEX.Messenger.Common;

public class TelegramTransport : IMessageTransport
{
    private readonly ITelegramBotClient telegramBotClient;
    private readonly ReplyMarkupBuilder replyBuilder;

    public TelegramTransport(ITelegramBotClient telegramBotClient,
        ReplyMarkupBuilder replyBuilder,
        ILogger<TelegramTransport> logger)
    {
        this.telegramBotClient = telegramBotClient;
        this.replyBuilder = replyBuilder;
    }

    public async Task SendAsync(Recipient recipient,
                                string subject,
                                string body,
                                Attachment[] attachments,
                                string? metadata,
                                long messageId,
                                CancellationToken cancellationToken = default)
    {
        // The contact must parse as a 64-bit chat id. For example, -100123 passes, but a username
        // such as @name throws before anything is sent.
        var isChatId = long.TryParse(s: recipient.Contact, result: out var chatId);
        if (!isChatId)
            throw new Exception("Wrong chat id");

        // Subject and body are joined with a single LF.
        var msg = $"{subject}\n{body}";
        // This is null when there are no attachments, so the message is sent without a keyboard.
        var markup = replyBuilder.Build(attachments: attachments, messageId: messageId);

        await telegramBotClient.SendTextMessageAsync(chatId: chatId,
                                                     text: msg,
                                                     replyMarkup: markup);
    }
}
