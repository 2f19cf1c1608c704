/*
 * Creates Yandex bot clients with the bot token from YandexBotOptions: one with long timeouts for
 * polling and one with short timeouts for sending. Both use the optional base address read once
 * from configuration, which WithBaseAddress applies.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Common.Options;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Yandex.Messenger.Transport.Clients;
using Yandex.Messenger.Transport.Models.Messenger;

namespace DORSANEX.Messenger.Common;

public sealed class YandexBotClientFactory
{
    private readonly IInScopeExecutor<IOptionsSnapshot<YandexBotOptions>> options;
    /// <summary>
    /// This is read once when the factory is built, so later configuration changes do not reach
    /// clients this factory makes.
    /// </summary>
    private readonly string baseAddress;

    /// <summary>
    /// The setting "Yandex:BaseAddress" points the clients at another bot API server (HTTPS, e.g.
    /// one on this machine); without it the client's public default is used.
    /// </summary>
    public YandexBotClientFactory(IInScopeExecutor<IOptionsSnapshot<YandexBotOptions>> options, IConfiguration configuration)
    {
        this.options = options;
        // The configuration indexer returns null when the key is missing, and WithBaseAddress
        // treats null the same as an empty value.
        baseAddress = configuration["Yandex:BaseAddress"];
    }
    
    /// <summary>
    /// The HttpClient timeout is kept one second above the client's own RequestTimeout: 35 against
    /// 30 seconds here, and 6 against 5 for sending. The token is read when the client is created,
    /// so each client keeps the token it was made with.
    /// </summary>
    public YandexBotClient CreatePollingClient()
    {
        return new YandexBotClient(new HttpClient
                                   {
                                       Timeout = TimeSpan.FromSeconds(35),
                                   },
                                   WithBaseAddress(new YandexBotClientOptions
                                   {
                                       Token = options.ExecuteRead(snapshot => snapshot.Value.BotToken),
                                       RequestTimeout = TimeSpan.FromSeconds(30)
                                   }));
    }
    
    /// <summary>
    /// Makes a new HttpClient and a new bot client on each call, with short timeouts for single
    /// send calls.
    /// </summary>
    public YandexBotClient CreateSendClient()
    {
        return new YandexBotClient(new HttpClient
                                   {
                                       Timeout = TimeSpan.FromSeconds(6),
                                   },
                                   WithBaseAddress(new YandexBotClientOptions
                                   {
                                       Token = options.ExecuteRead(snapshot => snapshot.Value.BotToken),
                                       RequestTimeout = TimeSpan.FromSeconds(5)
                                   }));
    }

    private YandexBotClientOptions WithBaseAddress(YandexBotClientOptions clientOptions)
    {
        // The with expression makes a copy, so the options passed in stay unchanged. A value that
        // is not an absolute URI makes new Uri throw UriFormatException.
        return string.IsNullOrEmpty(baseAddress) ? clientOptions : clientOptions with { BaseAddress = new Uri(baseAddress) };
    }
}
