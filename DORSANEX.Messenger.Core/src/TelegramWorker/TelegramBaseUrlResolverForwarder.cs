/*
 * Options are read through a scoped snapshot on each call rather than being cached. Both methods
 * use the same switch and differ only in the path they append.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Core.Options;
using Microsoft.Extensions.Options;
using Telegram.Bot;

namespace DORSANEX.Messenger.Core.TelegramWorker;

/// <summary>
/// Sends Telegram Bot API traffic through the relay server when UseRunDORSANEXMessenger is on, and
/// otherwise hands off to the default resolver.
/// </summary>
public class TelegramBaseUrlResolverForwarder : ITelegramBaseUrlResolver
{
    private readonly IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor;
    private readonly DefaultTelegramBaseUrlResolver defaultBaseTelegramUrlResolver;

    public TelegramBaseUrlResolverForwarder(IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor, DefaultTelegramBaseUrlResolver defaultBaseTelegramUrlResolver)
    {
        this.optionsExecutor = optionsExecutor;
        this.defaultBaseTelegramUrlResolver = defaultBaseTelegramUrlResolver;
    }

    public string GetBaseUrl()
    {
        var options = optionsExecutor.ExecuteRead(snapshot => snapshot.Value);

        if (!options.UseRunDORSANEXMessenger)
            return defaultBaseTelegramUrlResolver.GetBaseUrl();

        // Only trailing slashes are trimmed. A configured URL ending in '/' still yields a single
        // slash before "api/telegram".
        return $"{options.RunDORSANEXMessengerUrl.TrimEnd('/')}/api/telegram";
    }

    public string GetBaseFileUrl()
    {
        var options = optionsExecutor.ExecuteRead(snapshot => snapshot.Value);

        if (!options.UseRunDORSANEXMessenger)
            return defaultBaseTelegramUrlResolver.GetBaseFileUrl();

        // Uses the same base as GetBaseUrl, with "/file" added after the Telegram path.
        return $"{options.RunDORSANEXMessengerUrl.TrimEnd('/')}/api/telegram/file";
    }
}
