/*
 * Builds the link that opens the configured Telegram bot with a start parameter.
 */
using DORSANEX.Messenger.Common.Options;
using Microsoft.Extensions.Options;

namespace DORSANEX.Messenger.Common.TelegramWorker;

public class TelegramBotUrlProvider : ITelegramBotUrlProvider
{
    private const string baseUrl = "https://t.me/";

    private readonly IOptionsSnapshot<TelegramBotOptions> telegramBotOptions;

    public TelegramBotUrlProvider(IOptionsSnapshot<TelegramBotOptions> telegramBotOptions)
    {
        this.telegramBotOptions = telegramBotOptions;
    }

    public Task<string> GetBotUrlAsync(string token,
                                       string dorsanexInstance)
    {
        var botName = telegramBotOptions.Value.BotName;
        // The token becomes the start parameter, e.g. bot name mybot and token abc give the base
        // URL followed by mybot?start=abc. The task is already completed and no I/O takes place.
        return Task.FromResult($"{baseUrl}{botName}?start={token}");
    }
}
