/*
 * Supplies the Telegram bot token from TelegramBotOptions through an in-scope executor.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Common.Options;
using Microsoft.Extensions.Options;
using Telegram.Bot;

namespace DORSANEX.Messenger.Common.TelegramWorker;

public class TelegramBotTokenProvider : ITelegramBotTokenProvider
{
    private readonly IInScopeExecutor<IOptionsSnapshot<TelegramBotOptions>> options;

    public TelegramBotTokenProvider(IInScopeExecutor<IOptionsSnapshot<TelegramBotOptions>> options)
    {
        this.options = options;
    }

    /// <summary>
    /// The token is not cached. Each read of Token runs ExecuteRead again and returns the
    /// snapshot's current BotToken.
    /// </summary>
    public string Token => options.ExecuteRead(snapshot => snapshot.Value.BotToken);
}
