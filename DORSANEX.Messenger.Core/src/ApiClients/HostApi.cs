using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DORSANEX.Messenger.Core.ApiClients;

/// <summary>
/// The DORSANEX host's security API, reached through the client named after this class (host
/// address and host authorization).
/// </summary>
public class HostApi
{
    private readonly IHttpClientFactory httpClientFactory;

    public HostApi(IHttpClientFactory httpClientFactory)
    {
        this.httpClientFactory = httpClientFactory;
    }

    private HttpClient HttpClient => httpClientFactory.CreateClient(nameof(HostApi));

    /// <summary>
    /// Hands the host the token a user started the bot with; true when the host knew the token and
    /// added the Telegram id to that user's contacts.
    /// </summary>
    public async Task<bool> ApproveTokenAsync(string token, long telegramUserId, CancellationToken cancellationToken)
    {
        using var response = await HttpClient.PostAsync(
            $"api/Security/connectTelegramDeepLink/{Uri.EscapeDataString(token)}/{telegramUserId}", null, cancellationToken);
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<bool>(await response.Content.ReadAsStringAsync(cancellationToken));
    }

    /// <summary>
    /// The Telegram ids of all users of the host.
    /// </summary>
    public async Task<long[]> GetTelegramUserIdsAsync(CancellationToken cancellationToken)
    {
        using var response = await HttpClient.GetAsync("api/Security/GetTelegramUserIds", cancellationToken);
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<long[]>(await response.Content.ReadAsStringAsync(cancellationToken));
    }
}
