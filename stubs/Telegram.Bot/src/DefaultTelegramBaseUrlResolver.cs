// Stand-in for the fork of Telegram.Bot the messenger was written against: the Bot API address used without a relay.
using Microsoft.Extensions.Configuration;

namespace Telegram.Bot;

public class DefaultTelegramBaseUrlResolver : ITelegramBaseUrlResolver
{
    private const string PublicBaseUrl = "https://api.telegram.org";

    private readonly string baseUrl;

    /// <summary>
    /// The setting "Telegram:BaseUrl" points the client at another Bot API server (e.g. one on
    /// this machine); without it the public one is used.
    /// </summary>
    public DefaultTelegramBaseUrlResolver(IConfiguration configuration)
    {
        baseUrl = (configuration["Telegram:BaseUrl"] ?? PublicBaseUrl).TrimEnd('/');
    }

    public string GetBaseUrl() => baseUrl;

    public string GetBaseFileUrl() => $"{baseUrl}/file";
}
