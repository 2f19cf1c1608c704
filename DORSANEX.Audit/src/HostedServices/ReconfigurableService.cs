/*
 * Runs one asynchronous loop at a time and restarts it with new options when asked. Reconfigure
 * starts the loop when idle. Otherwise it stores the options, marks a restart and cancels the
 * running loop, and the OnStop continuation starts the loop again with the latest options. Every
 * state change, and every swap of the loop task and token source, happens under one lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Audit.HostedServices
{
    public class ReconfigurableService<T>
    {
        private readonly object stateLock = new object();
        private readonly Func<T, CancellationToken, Task> serviceLoop;
        private T nextOptions;
        private Task serviceLoopTask = Task.CompletedTask;
        private State state;
        private CancellationTokenSource cancellationTokenSource;

        public ReconfigurableService(Func<T, CancellationToken, Task> serviceLoop)
        {
            this.serviceLoop = serviceLoop;
        }

        public void Reconfigure(T options)
        {
            lock (stateLock)
            {
                nextOptions = options;

                switch (state)
                {
                    case State.Idle:
                        StartServiceUnsafeAsync(options);
                        break;
                    default:
                        // From Restarting the loop is already cancelled, so only the newer options
                        // are kept. From Stopping the state turns to Restarting without a cancel,
                        // so the pending OnStop restarts the loop instead of going idle.
                        var needStop = state == State.Running;
                        state = State.Restarting;
                        if (needStop)
                        {
                            StopServiceUnsafe();
                        }

                        break;
                }
            }
        }

        public Task StopAsync()
        {
            lock (stateLock)
            {
                if (state == State.Running || state == State.Restarting)
                {
                    state = State.Stopping;
                    StopServiceUnsafe();
                }

                // This is the ContinueWith task, so awaiting it waits until OnStop has handled the
                // state.
                return serviceLoopTask;
            }
        }

        private Task StartServiceUnsafeAsync(T options)
        {
            cancellationTokenSource = new CancellationTokenSource();
            state = State.Running;

            // The returned task is not awaited by callers. Completion is tracked only through
            // serviceLoopTask.
            return serviceLoopTask = Task
                .Run(async () => await serviceLoop(options, cancellationTokenSource.Token)).ContinueWith(OnStop);
        }

        private void StopServiceUnsafe()
        {
            cancellationTokenSource?.Cancel();
        }

        private void OnStop(Task obj)
        {
            lock (stateLock)
            {
                if (state == State.Restarting)
                {
                    StartServiceUnsafeAsync(nextOptions);
                }
                else
                {
                    state = State.Idle;
                }
            }

            // The rethrow happens after the lock is released and faults the continuation task that
            // StopAsync returns.
            if (obj.IsFaulted)
            {
                obj.GetAwaiter().GetResult();
            }
        }

        private enum State
        {
            Idle,
            Running,
            Restarting,
            Stopping,
        }
    }
}
