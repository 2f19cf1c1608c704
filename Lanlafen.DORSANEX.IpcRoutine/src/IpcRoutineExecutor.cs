/*
 * Serves requests on the child side one at a time. RunAsync waits for an assets object, runs the
 * supplied routine on it, and sends back either the outcome or the exception the routine threw.
 * The two callbacks bracket each request, and the second one runs even when the loop ends. Any
 * failure in receiving, sending or cancellation ends the loop silently. DisposeAsync cancels the
 * token and closes the link.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.IpcRoutine;

internal sealed class IpcRoutineExecutor<TAssets,TOutcome> : IAsyncDisposable
  where TAssets: IBinaryConvertible<TAssets>
  where TOutcome: IBinaryConvertible<TOutcome>
{
  private readonly IpcLink ipcLink;
  private readonly IpcException startupException;
  private readonly Func<TAssets,CancellationToken,Task<TOutcome>> executeIpcRoutine;
  private readonly CancellationTokenSource cts = new();
  private readonly CancellationToken cancellationToken;
  private readonly Action onRequestReceived;
  private readonly Action onRequestProcessed;

  private async Task ExecuteIpcRoutineAsync(TAssets ipcRoutineAssets)
  {
    cancellationToken.ThrowIfCancellationRequested();
    IToBytes payload;
    try {
      payload = startupException ?? (IToBytes)await executeIpcRoutine(ipcRoutineAssets,cancellationToken);
    }
    catch (Exception exception){
      // Exceptions from the routine are wrapped and sent back as the reply, so the loop keeps
      // serving after a failed request.
      payload = new IpcException(exception);
    }
    cancellationToken.ThrowIfCancellationRequested();
    await ipcLink.SendPayloadAsync(payload);
  }

  internal async Task RunAsync()
  {
    while (!cancellationToken.IsCancellationRequested) {
      try {
        var ipcRoutineAssets = await ipcLink.ReceivePayloadAsync<TAssets>();
        onRequestReceived.Invoke();
        await ExecuteIpcRoutineAsync(ipcRoutineAssets);
        // Checked again after sending, so a disposal during the request ends the loop through the
        // catch rather than waiting for another packet.
        cancellationToken.ThrowIfCancellationRequested();
      }
      catch {
        break;
      }
      finally {
        onRequestProcessed.Invoke();
      }
    }
  }

  public async ValueTask DisposeAsync()
  {
    try {
      await cts.CancelAsync();
    }
    catch {}

    try {
      await ipcLink.DisposeAsync();
    }
    catch {}
  }

  public IpcRoutineExecutor(
      string sendPipeAddress,
      string receivePipeAddress,
      Func<TAssets,CancellationToken,Task<TOutcome>> executeIpcRoutine,
      Action onRequestReceived,
      Action onRequestProcessed)
  {
    cancellationToken = cts.Token;
    this.onRequestReceived = onRequestReceived;
    this.onRequestProcessed = onRequestProcessed;
    this.executeIpcRoutine = executeIpcRoutine;
    try {
      ipcLink = IpcLink.CreateSlaveEndpoint(sendPipeAddress,receivePipeAddress);
    }
    catch (Exception exception){
      startupException = new IpcException(exception);
    }
  }
}
