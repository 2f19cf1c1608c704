/*
 * Hosts the child side of a pipe-based request loop. RunAsync reads the parent's process id and
 * two pipe handle strings from the command line, then runs an executor that serves requests until
 * it stops. A one-shot watchdog timer disposes the container after a stretch of inactivity, and
 * every received or finished request restarts it. Disposal also follows when the parent process
 * exits; it tears down the executor, the timer and the process handle, swallowing all errors.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.IpcRoutine;

public sealed class IpcExecutorContainer<TAssets,TOutcome>(TimeSpan idleExpirationTimeout) : IAsyncDisposable
  where TAssets: IBinaryConvertible<TAssets>
  where TOutcome: IBinaryConvertible<TOutcome>
{
  private readonly TimeSpan idleExpirationTimeout = idleExpirationTimeout;
  private Process              masterProcess;
  private Timer                watchdogTimer;
  private IpcRoutineExecutor<TAssets,TOutcome> executor;

  private void ResetWatchdog()
  {
    try {
      watchdogTimer?.Change(Timeout.InfiniteTimeSpan,Timeout.InfiniteTimeSpan);
      watchdogTimer?.Dispose();
    }
    catch {}

    // The timer fires once after idleExpirationTimeout and never repeats; its callback starts
    // disposal without awaiting it.
    watchdogTimer = new Timer(_ => {_ = DisposeAsync().AsTask();},null,idleExpirationTimeout,Timeout.InfiniteTimeSpan);
  }

  public async Task RunAsync(string[] args,Func<TAssets,CancellationToken,Task<TOutcome>> executeIpcRoutine)
  {
    ResetWatchdog();
    // Exactly three non-null arguments are required; with any other input the method returns,
    // leaving only the watchdog armed to dispose later.
    if (args is not [ {} masterPid, {} sendPipeAddress, {} receivePipeAddress ]) {
      return;
    }

    try {
      masterProcess = int.TryParse(masterPid,out var pid) ? Process.GetProcessById(pid) : null;
    }
    catch {
      masterProcess = null;
    }

    if (masterProcess is not null) {
      masterProcess.EnableRaisingEvents = true;
      masterProcess.Exited += async (_,_) => await DisposeAsync();
    }

    try {
      executor = new IpcRoutineExecutor<TAssets,TOutcome>(sendPipeAddress,receivePipeAddress,executeIpcRoutine,ResetWatchdog,ResetWatchdog);
      await executor.RunAsync();
    }
    catch {}
  }

  public async ValueTask DisposeAsync()
  {
    try {
      await executor.DisposeAsync();
    }
    catch {}

    try {
      await watchdogTimer.DisposeAsync();
    }
    catch {}

    try {
      masterProcess?.Dispose();
    }
    catch {}
  }
}
