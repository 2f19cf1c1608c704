/*
 * Runs queued asynchronous jobs one after another in the background. Run enqueues a job and
 * schedules TryExecuteTaskAsync, which takes the single-slot semaphore; if jobs are waiting it
 * starts one runner that drains the queue in order, sharing one cancellation token, and releases
 * the semaphore when the queue is empty. Exceptions other than cancellation on that token are
 * raised through OnUnobservedException. DisposeAsync cancels the current runner and any pending
 * waits, then awaits the running runner.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX.Model.ExcelReport;

public class QueueProcessor : IAsyncDisposable
{
    /// <summary>
    /// One slot, so at most one runner drains the queue at a time.
    /// </summary>
    private readonly SemaphoreSlim _semaphore;
    private readonly ConcurrentQueue<Func<CancellationToken, Task>> _taskQueue;
    private readonly CancellationTokenSource _waitingCancellationTokenSource = new CancellationTokenSource();
    private CancellationTokenSource _runnerCancellationTokenSource;
    private Task _runningTask;

    public QueueProcessor()
    {
        _semaphore = new SemaphoreSlim(1);
        _taskQueue = new ConcurrentQueue<Func<CancellationToken, Task>>();
    }

    public void Run(Func<CancellationToken, Task> task)
    {
        if (task == null)
        {
            throw new ArgumentNullException(nameof(task));
        }

#pragma warning disable 4014
        _taskQueue.Enqueue(task);
        Task.Run(TryExecuteTaskAsync);
#pragma warning restore 4014
    }

    private async Task TryExecuteTaskAsync()
    {
        await _semaphore.WaitAsync(_waitingCancellationTokenSource.Token);
        // Every Run schedules an attempt, so an attempt that gets the semaphore after another
        // runner has already drained the queue finds it empty and only releases.
        if (!_taskQueue.IsEmpty)
        {
            _runnerCancellationTokenSource = new CancellationTokenSource();
            _runningTask = Task.Run(async () =>
            {
                while (_taskQueue.TryDequeue(out var task))
                {
                    try
                    {
                        await task(_runnerCancellationTokenSource.Token);
#pragma warning disable CA1031
                    }
                    catch (OperationCanceledException e) when (e.CancellationToken == _runnerCancellationTokenSource.Token)
                    {
                        // ignored
                    }
                    catch (Exception e)
                    {
                        OnUnobservedException?.Invoke(this, e);
                    }
#pragma warning restore CA1031
                }

                // Cleared before the release so the next runner can set its own task.
                _runningTask = null;
                _semaphore.Release();
            });
        }
        else
        {
            _semaphore.Release();
        }
    }

    public event EventHandler<Exception> OnUnobservedException;

    public async ValueTask DisposeAsync()
    {
        _runnerCancellationTokenSource?.Cancel();
        _waitingCancellationTokenSource.Cancel();

        if (_runningTask != null)
        {
            await _runningTask;
        }
    }
}
