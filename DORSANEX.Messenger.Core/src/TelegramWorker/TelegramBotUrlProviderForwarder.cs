using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Messenger.Common.TelegramWorker;
using DORSANEX.Messenger.Core.ApiClients;

namespace DORSANEX.Messenger.Core.TelegramWorker;

/// <summary>
/// Bot URLs are always fetched from the relay server.
/// </summary>
public class TelegramBotUrlProviderForwarder : ITelegramBotUrlProvider
{
    private readonly UpstreamApi upstreamApi;

    public TelegramBotUrlProviderForwarder(UpstreamApi upstreamApi)
    {
        this.upstreamApi = upstreamApi;
    }
    
    /// <summary>
    /// The dorsanexInstance argument is not used, and the call cannot be cancelled.
    /// </summary>
    public Task<string> GetBotUrlAsync(string token, string dorsanexInstance)
    {
        return upstreamApi.GetBotUrlAsync(token, CancellationToken.None);
    }
}
