/*
 * No-op binder whose methods return completed tasks without doing anything, so callers can await
 * them the same way when this implementation is used.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Messenger.Core.TelegramWorker;

public class TelegramIdToDORSANEXInstanceBinderVoid: ITelegramIdToDORSANEXInstanceBinder
{
    public Task AddBindingAsync(long telegramUserId, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    public Task BindAllAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
