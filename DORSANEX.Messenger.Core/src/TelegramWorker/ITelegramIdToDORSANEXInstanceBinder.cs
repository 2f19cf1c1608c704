using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Messenger.Core.TelegramWorker;

/// <summary>
/// Tells the relay which Telegram users belong to this instance.
/// </summary>
public interface ITelegramIdToDORSANEXInstanceBinder
{
    Task AddBindingAsync(long telegramUserId, CancellationToken cancellationToken);

    Task BindAllAsync(CancellationToken cancellationToken);
}
