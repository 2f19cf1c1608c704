/*
 * Ties the Yandex listener to the host lifetime: receiving starts in StartAsync and stops in
 * StopAsync. Both return completed tasks at once, so neither startup nor shutdown waits on the
 * listener.
 */
using DORSANEX.Messenger.Core.YandexWorker;
using Microsoft.Extensions.Hosting;

namespace DORSANEX.Messenger.Api.BackgroundServices;

public class YandexListenerWorker : IHostedService
{
    private readonly YandexListener yandexListener;

    public YandexListenerWorker(YandexListener yandexListener)
    {
        this.yandexListener = yandexListener;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        this.yandexListener.StartReceiving();            
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        this.yandexListener.StopReceiving();
        return Task.CompletedTask;
    }
}
