/*
 * Receives Telegram updates by subscribing to the bot client's events and starting its receive
 * loop tied to application shutdown. Messages and callback queries go to the incoming message
 * processor, while receive errors are only logged. The handlers are async void, so each catches
 * and logs its own exceptions, since nothing else awaits them.
 */
using System;
using DORSANEX.Messenger.Core.ApiClients;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Telegram.Bot;
using Telegram.Bot.Args;

namespace DORSANEX.Messenger.Core.TelegramWorker;

/// <summary>
/// Слушает сервер телеграма
/// </summary>
public class TelegramListener
{
    private readonly ITelegramBotClient telegramBotClient;
    private readonly IncomingMessageProcessor incomingMessageProcessor;
    private readonly ILogger<TelegramListener> logger;
    private readonly IHostApplicationLifetime applicationLifetime;

    public TelegramListener(ITelegramBotClient telegramBotClient, IncomingMessageProcessor incomingMessageProcessor, ILogger<TelegramListener> logger, IHostApplicationLifetime applicationLifetime)
    {
        this.telegramBotClient = telegramBotClient;
        this.incomingMessageProcessor = incomingMessageProcessor;
        this.logger = logger;
        this.applicationLifetime = applicationLifetime;
    }

    /// <summary>
    /// Handlers are attached before receiving starts, so the first updates already have
    /// subscribers. Calling this twice attaches every handler twice.
    /// </summary>
    public void StartReceiving()
    {
        telegramBotClient.OnMessage += TelegramBotClient_OnMessage;
        telegramBotClient.OnCallbackQuery += TelegramBotClient_OnCallbackQuery;
        telegramBotClient.OnReceiveError += TelegramBotClient_OnReceiveError;
        telegramBotClient.OnReceiveGeneralError += TelegramBotClient_OnReceiveGeneralError;
        // Receiving is cancelled when the host signals ApplicationStopping.
        telegramBotClient.StartReceiving(cancellationToken: applicationLifetime.ApplicationStopping);
    }

    private void TelegramBotClient_OnReceiveGeneralError(object sender, ReceiveGeneralErrorEventArgs e)
    {
        logger.LogError(e.Exception, "Error receiving update.");
    }

    private void TelegramBotClient_OnReceiveError(object sender, ReceiveErrorEventArgs e)
    {
        logger.LogError(e.ApiRequestException, "Api request error when receiving update.");
    }

    /// <summary>
    /// Exceptions from processing are logged and swallowed, so one failing update does not affect
    /// the receive loop.
    /// </summary>
    private async void TelegramBotClient_OnCallbackQuery(object sender, CallbackQueryEventArgs e)
    {
        try
        {
            await incomingMessageProcessor.ProcessAsync(e.CallbackQuery);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Error during telegram callback query processing.");
        }
    }

    /// <summary>
    /// The error log includes the message text and sender id. Null-conditional access keeps the log
    /// call from throwing when either is missing.
    /// </summary>
    private async void TelegramBotClient_OnMessage(object sender, MessageEventArgs e)
    {
        try
        {
            await incomingMessageProcessor.ProcessAsync(e.Message);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, $"Error during telegram message processing. Message text: '{e?.Message?.Text}', from {e?.Message?.From?.Id}.");
        }
    }
}
