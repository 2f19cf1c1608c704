using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading.Channels;

namespace Lanlafen.DORSANEX.IpcRoutine;

/// <summary>
/// Supervises routine execution in a separate child process.
/// </summary>
/// <typeparam name="TAssets">Type of argument passed to routine.</typeparam>
/// <typeparam name="TOutcome">Type of value returned by routine.</typeparam>
public sealed class IpcRoutineSupervisor<TAssets, TOutcome> :
  IAsyncDisposable
  where TAssets : Contracts.IBinaryConvertible<TAssets>
  where TOutcome : Contracts.IBinaryConvertible<TOutcome>
{
  private readonly int executeRetries;
  private readonly CancellationTokenSource cts = new();
  private readonly Channel<IpcRoutine<TAssets, TOutcome>> ipcRoutineQueue = Channel
    .CreateUnbounded<IpcRoutine<TAssets, TOutcome>>();

  private readonly string executorPath;
  private readonly string executorName;
  private IpcRoutineInvoker<TAssets, TOutcome> ipcRoutineInvoker;
  private readonly CancellationToken cancellationToken;
  private readonly Task runTask;

  private async Task ExecuteIpcRoutineAsync(IpcRoutine<TAssets, TOutcome> ipcRoutine)
  {
    // The loop makes at most executeRetries + 1 attempts; with the default of 1 that is two
    // attempts, and a value below zero makes none, leaving the outcome unset.
    for (int retry = 0; retry <= executeRetries; retry++)
      try {
        cancellationToken.ThrowIfCancellationRequested();
        // A null or disposed invoker is replaced here, so after a failed attempt the next one
        // starts with a fresh child process.
        if (ipcRoutineInvoker?.IsDisposed ?? true)
          ipcRoutineInvoker = new IpcRoutineInvoker<TAssets, TOutcome>(executorPath, executorName);
        var outcome = await ipcRoutineInvoker.DelegateIpcRoutineAsync(ipcRoutine.Assets);
        // A result that arrives after cancellation is dropped and the routine ends as canceled
        // instead.
        cancellationToken.ThrowIfCancellationRequested();
        ipcRoutine.Outcome.TrySetResult(outcome);
        break;
      }
      catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested) {
        ipcRoutine.Outcome.TrySetCanceled();
        break;
      }
      catch (Exception exception) {
        // Once cancellation is requested, the routine ends as canceled and the error goes up to
        // RunAsync.
        if (cancellationToken.IsCancellationRequested)
          ipcRoutine.Outcome.TrySetCanceled();
        cancellationToken.ThrowIfCancellationRequested();
        try {
          // The failed invoker is disposed so the retry builds a new one; errors while disposing
          // must not replace the original exception.
          await (ipcRoutineInvoker?.DisposeAsync() ?? ValueTask.CompletedTask);
        }
        catch {
          // Ignored
        }
        if (retry < executeRetries)
          continue;
        // Only the exception from the last attempt reaches the caller.
        ipcRoutine.Outcome.TrySetException(exception);
      }
  }

  private async Task RunAsync()
  {
    // Items run one at a time in queue order; errors are swallowed so one bad item cannot stop the
    // loop.
    while (!cancellationToken.IsCancellationRequested)
      try {
        var ipcRoutine = await ipcRoutineQueue.Reader.ReadAsync(cancellationToken);
        await ExecuteIpcRoutineAsync(ipcRoutine);
      }
      catch {
        // Ignored
      }
  }

  /// <summary>
  /// Executes a routine outside the main process.
  /// </summary>
  /// <param name="assets">The value to pass to the routine.</param>
  /// <returns>The value returned by the routine.</returns>
  public async Task<TOutcome> ExecuteAsync(TAssets assets)
  {
    // After disposal starts, calls return a canceled task instead of queuing work nobody will
    // read.
    if (cancellationToken.IsCancellationRequested)
      return await Task.FromCanceled<TOutcome>(cancellationToken);
    var ipcRoutine = new IpcRoutine<TAssets, TOutcome>(assets);
    await ipcRoutineQueue.Writer.WriteAsync(ipcRoutine, cancellationToken);
    return await ipcRoutine.Outcome.Task;
  }

  /// <inheritdoc />
  public async ValueTask DisposeAsync()
  {
    // Completing the writer first stops new items, then the loop is canceled and awaited before
    // the leftovers are drained.
    ipcRoutineQueue.Writer.TryComplete();
    try {
      await cts.CancelAsync();
    }
    catch {
      // Ignored
    }
    try {
      await runTask;
    }
    catch {
      // Ignored
    }
    // Items still queued after the loop stops are canceled so their callers do not wait forever.
    while (ipcRoutineQueue.Reader.TryRead(out var ipcRoutine))
      ipcRoutine.Outcome.TrySetCanceled(cancellationToken);
    try {
      await (ipcRoutineInvoker?.DisposeAsync() ?? ValueTask.CompletedTask);
    }
    catch {
      // Ignored
    }
    // The source is disposed last because the loop and ExecuteAsync still read its token.
    cts.Dispose();
  }

  /// <summary>
  /// Initializes a new instance of <see cref="IpcRoutineSupervisor{TAssets, TOutcome}"/> class.
  /// </summary>
  /// <param name="executorName">Name of routine executor.</param>
  /// <param name="executeRetries">Number of attempts to execute routine after exception occurred while it's execution.</param>
  public IpcRoutineSupervisor(string executorName, int executeRetries = 1)
  {
    this.executeRetries = executeRetries;
    cancellationToken = cts.Token;
    // On Windows the executor file name needs the .exe suffix.
    var exeExtension = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? ".exe" : string.Empty;
    this.executorName = executorName + exeExtension;
    // The executor is looked up in the same directory as this assembly.
    executorPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
    runTask = Task.Run(RunAsync, cancellationToken);
  }
}
