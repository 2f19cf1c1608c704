/*
 * Syncs Telegram user ids from the host API to the upstream API. BindAllAsync fetches every id
 * from the host and sends them upstream as a replacement set. AddBindingAsync sends one id
 * upstream without touching the host.
 */
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Messenger.Core.ApiClients;

namespace DORSANEX.Messenger.Core.TelegramWorker;

public class TelegramIdToDORSANEXInstanceBinder : ITelegramIdToDORSANEXInstanceBinder
{
    private readonly HostApi dorsanexHostApi;
    private readonly UpstreamApi upstreamApi;

    public TelegramIdToDORSANEXInstanceBinder(HostApi dorsanexHostApi, UpstreamApi upstreamApi)
    {
        this.dorsanexHostApi = dorsanexHostApi;
        this.upstreamApi = upstreamApi;
    }
    
    public async Task BindAllAsync(CancellationToken cancellationToken)
    {
        // The host fetch must finish first, because the replace call receives exactly the list it
        // returned.
        var telegramUserIds = await dorsanexHostApi.GetTelegramUserIdsAsync(cancellationToken);
        await upstreamApi.ReplaceTelegramBindingAsync(telegramUserIds, cancellationToken);
    }

    public async Task AddBindingAsync(long telegramUserId, CancellationToken cancellationToken)
    {
        await upstreamApi.AddTelegramBindingAsync(telegramUserId, cancellationToken);
    }
}
