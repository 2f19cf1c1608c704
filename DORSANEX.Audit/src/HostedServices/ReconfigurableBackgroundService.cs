/*
 * Base for hosted services whose work is rebuilt from IOptionsMonitor values. ExecuteAsync builds
 * the subclass's ReconfigurableService and reads the current options, retrying every 10 seconds
 * while reading throws. It applies those options, then subscribes Reconfigure to later changes. It
 * then waits for host shutdown, when it drops the subscription and finishes only after the
 * service's StopAsync completes. AwaitCancellationAsync gives subclasses a task that ends after
 * running a cleanup callback on cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.HostedServices
{
    public abstract class ReconfigurableBackgroundService<T> : BackgroundService where T : class
    {
        private readonly ILogger logger;
        private ReconfigurableService<T> reconfigurableService;
        private readonly IOptionsMonitor<T> queueOptions;
        private IDisposable changesTracker;

        protected abstract ReconfigurableService<T> CreateReconfigurableService();

        protected ReconfigurableBackgroundService(ILogger logger, IOptionsMonitor<T> queueOptions)
        {
            this.logger = logger;
            this.queueOptions = queueOptions;
        }

        protected override async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // Yielding first lets the host's start call return before the synchronous setup below
            // runs.
            await Task.Yield();
            reconfigurableService = CreateReconfigurableService();
            T currentOptions = null;
            while (currentOptions == null && !cancellationToken.IsCancellationRequested)
            {
                try
                {
                    currentOptions = queueOptions.CurrentValue;
                }
                catch (Exception exception)
                {

                    logger.LogError(exception, "Error initializing {ServiceName}", GetType().Name);
                    // Waits 10000 ms before the next attempt. If the token is cancelled during the
                    // wait, Task.Delay throws and ExecuteAsync ends.
                    await Task.Delay(10000, cancellationToken);
                }
            }
            // Also covers the loop ending because of cancellation rather than because options were
            // read.
            cancellationToken.ThrowIfCancellationRequested();
            reconfigurableService.Reconfigure(currentOptions);

            // Kept so the subscription can be disposed at shutdown. Without that, option changes
            // would keep reconfiguring a stopped service.
            changesTracker = queueOptions.OnChange(reconfigurableService.Reconfigure);

            var tcs = new TaskCompletionSource<bool>();

            // The task completes however StopAsync ends, because ContinueWith runs on fault or
            // cancel as well.
            cancellationToken.Register(() =>
            {
                changesTracker?.Dispose();
                reconfigurableService.StopAsync()
                    .ContinueWith(_ => tcs.TrySetResult(true));
            });
            await tcs.Task;
        }

        /// <summary>
        /// Calls onCancel on the cancelling thread, then completes the task. If onCancel throws,
        /// the task never completes.
        /// </summary>
        protected static Task AwaitCancellationAsync(Action onCancel, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            cancellationToken.Register(() =>
            {
                onCancel();
                tcs.TrySetResult(true);
            });
            return tcs.Task;
        }
    }
}
