/*
 * Runs a loop that reads the UseRunDORSANEXMessenger option on each pass and sleeps after each
 * pass. When the option is set, the loop first binds all Telegram ids through the binder factory,
 * with retries. A pass that throws is logged and followed by a shorter wait, and the loop exits
 * once the stopping token is cancelled.
 */
using DORSANEX.Core.DependencyInjection;
using DORSANEX.Messenger.Common.Options;
using DORSANEX.Messenger.Core.Infrastructure;
using DORSANEX.Messenger.Core.Options;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Polly;
using Polly.Retry;

namespace DORSANEX.Messenger.Api.BackgroundServices;

/// <summary>
/// Re-binds Telegram ids every 5 minutes, but only when UseRunDORSANEXMessenger is enabled.
/// </summary>
public class TelegramBindWorker : BackgroundService
{
    private readonly AsyncRetryPolicy asyncRetryPolicy;
    private readonly TelegramBinderFactory telegramBinderFactory;
    private readonly ILogger<TelegramBindWorker> logger;
    private readonly IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor;
    /// <summary>
    /// Wait after a pass that either bound or skipped binding; BindingPeriodOnError is the shorter
    /// wait after a pass that threw.
    /// </summary>
    private readonly TimeSpan BindingPeriodOnOk = TimeSpan.FromMinutes(5);
    private readonly TimeSpan BindingPeriodOnError = TimeSpan.FromSeconds(5);

    private readonly Random random = new Random();

    public TelegramBindWorker(
        TelegramBinderFactory telegramBinderFactory,
        ILogger<TelegramBindWorker> logger,
        IInScopeExecutor<IOptionsSnapshot<RunDORSANEXMessengerOptions>> optionsExecutor) {
        this.telegramBinderFactory = telegramBinderFactory;
        this.logger = logger;
        this.optionsExecutor = optionsExecutor;
        // Allows up to six retries after the first attempt, each waiting 2^retry seconds plus up
        // to 99 ms of jitter. That gives waits of 2, 4, 8, 16, 32 and 64 seconds, about two
        // minutes in all, before the exception reaches the loop's catch.
        this.asyncRetryPolicy = Policy.Handle<Exception>()
            .WaitAndRetryAsync(
                6, retry => TimeSpan.FromSeconds(Math.Pow(2, retry)) + TimeSpan.FromMilliseconds(this.random.Next(100)));
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        do
        {
            try
            {
                // Read through an options snapshot on every pass, so the loop follows the setting
                // as it stands at each pass rather than only once at startup.
                var useRunDorsanexMessenger = this.optionsExecutor.ExecuteRead(snapshot => snapshot.Value.UseRunDORSANEXMessenger);
                if (useRunDorsanexMessenger)
                {
                    await this.asyncRetryPolicy.ExecuteAsync(() =>
                        this.telegramBinderFactory.Get(useRunDorsanexMessenger).BindAllAsync(stoppingToken));
                
                    await Task.Delay(BindingPeriodOnOk + TimeSpan.FromMilliseconds(this.random.Next(100)), stoppingToken);
                }
                else
                {
                    await Task.Delay(BindingPeriodOnOk, stoppingToken);
                }
            }
            catch (Exception e)
            {
                this.logger.LogError(e, "Error rebind telegram ids.");
                await Task.Delay(BindingPeriodOnError, stoppingToken);
            }
        }
        while (!stoppingToken.IsCancellationRequested);
        
        this.logger.LogInformation("Stopping.");
    }
}
