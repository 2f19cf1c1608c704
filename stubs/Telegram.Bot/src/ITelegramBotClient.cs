// Stand-in for the old Telegram.Bot API: the bot client interface, with the members the messenger calls.
using Telegram.Bot.Args;
using Telegram.Bot.Types;
using Telegram.Bot.Types.InputFiles;
using Telegram.Bot.Types.ReplyMarkups;

namespace Telegram.Bot;

public interface ITelegramBotClient
{
    /// <summary>
    /// Raised for each incoming message while receiving.
    /// </summary>
    event EventHandler<MessageEventArgs> OnMessage;

    /// <summary>
    /// Raised for each pressed inline button while receiving.
    /// </summary>
    event EventHandler<CallbackQueryEventArgs> OnCallbackQuery;

    /// <summary>
    /// Raised when the Bot API answers a getUpdates request with an error.
    /// </summary>
    event EventHandler<ReceiveErrorEventArgs> OnReceiveError;

    /// <summary>
    /// Raised for any other failure while receiving (network, parsing).
    /// </summary>
    event EventHandler<ReceiveGeneralErrorEventArgs> OnReceiveGeneralError;

    /// <summary>
    /// Starts polling getUpdates in the background until the token is cancelled.
    /// </summary>
    void StartReceiving(CancellationToken cancellationToken = default);

    Task<Message> SendTextMessageAsync(ChatId chatId, string text, IReplyMarkup replyMarkup = null,
        CancellationToken cancellationToken = default);

    Task<Message> SendDocumentAsync(ChatId chatId, InputOnlineFile document,
        CancellationToken cancellationToken = default);

    Task AnswerCallbackQueryAsync(string callbackQueryId, CancellationToken cancellationToken = default);
}
