/*
 * Starts the Telegram listener's receiving when the host starts and returns a completed task at
 * once, so startup does not wait on it; stopping the host completes immediately without calling
 * into the listener.
 */
using DORSANEX.Messenger.Core.TelegramWorker;

using Microsoft.Extensions.Hosting;

namespace DORSANEX.Messenger.Api.BackgroundServices;

public class TelegramListenerWorker : IHostedService
{
    private readonly TelegramListener telegramListener;

    public TelegramListenerWorker(TelegramListener telegramListener)
    {
        this.telegramListener = telegramListener;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        this.telegramListener.StartReceiving();            
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
