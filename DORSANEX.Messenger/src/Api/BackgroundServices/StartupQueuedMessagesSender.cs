/*
 * Sends the messages that are still queued when the service starts, and repeats the whole pass
 * every 30 seconds, with no limit, for as long as it keeps failing.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Core.Queue;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Polly;
using Polly.Retry;

namespace DORSANEX.Messenger.Api.BackgroundServices;

public class StartupQueuedMessagesSender : BackgroundService
{
    private readonly StartupQueuedMessageProcessor queuedMessageSender;
    private readonly AsyncRetryPolicy retryPolicy;

    public StartupQueuedMessagesSender(StartupQueuedMessageProcessor queuedMessageSender, ILogger logger)
    {
        this.queuedMessageSender = queuedMessageSender;
        // Every exception except cancellation is logged and retried after a fixed 30 seconds with
        // no attempt limit, so the pass repeats until it succeeds or the host stops.
        this.retryPolicy = Policy.Handle<Exception>(ex => ex is not OperationCanceledException)
            .WaitAndRetryForeverAsync(retry => TimeSpan.FromSeconds(30),
                (ex, time) => logger.LogError(ex, "Error send queued messages on startup"));
    }

    /// <summary>
    /// Cancellation is passed to the processor and to the retry policy, which stops retrying once the token is cancelled.
    /// </summary>
    protected override Task ExecuteAsync(CancellationToken stoppingToken) 
        => this.retryPolicy.ExecuteAsync(ct => this.queuedMessageSender.SendQueuedMessagesAsync(ct), stoppingToken);
}
