/*
 * Starts the executor program as a child process and forwards requests to it over an anonymous
 * pipe pair. The constructor creates the parent end and passes this process id and the two client
 * handle strings as command-line arguments. It also arranges for the invoker to dispose itself
 * when the child exits. Each DelegateIpcRoutineAsync call sends one assets object and waits for
 * one reply, so calls on the same instance must not overlap.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using Lanlafen.DORSANEX.IpcRoutine.Contracts;

namespace Lanlafen.DORSANEX.IpcRoutine;

internal sealed class IpcRoutineInvoker<TAssets,TOutcome> : IAsyncDisposable
  where TAssets: IBinaryConvertible<TAssets>
  where TOutcome: IBinaryConvertible<TOutcome>
{
  private readonly Process    executorProcess;
  private readonly Exception  startupException;
  private readonly IpcLink    ipcLink;

  internal async Task<TOutcome> DelegateIpcRoutineAsync(TAssets ipcRoutineAssets)
  {
    if (startupException is not null) {
      // A failure while creating the pipes or starting the process is kept and rethrown as the
      // inner exception on every call.
      throw new Exception(string.Empty,startupException);
    }

    await ipcLink.SendPayloadAsync(ipcRoutineAssets);
    return await ipcLink.ReceivePayloadAsync<TOutcome>();
  }

  internal bool IsDisposed
  {
    get => ipcLink.IsDisposed;
  }

  public async ValueTask DisposeAsync()
  {
    try {
      await ipcLink.DisposeAsync();
    }
    catch {}

    try {
      executorProcess?.Kill(true);
    }
    catch {}

    try {
      executorProcess?.Dispose();
    }
    catch {}
  }

  public IpcRoutineInvoker(string executorPath,string executorName)
  {
    try {
      ipcLink = IpcLink.CreateMasterEndpoint(out var slaveSendPipeAddress,out var slaveReceivePipeAddress);
      var commandLine = $"{Environment.ProcessId} {slaveSendPipeAddress} {slaveReceivePipeAddress}";
      var processInfo = new ProcessStartInfo {
          FileName               = Path.Combine(executorPath, executorName),
          WorkingDirectory       = executorPath,
          Arguments              = commandLine,
          UseShellExecute        = false,
          CreateNoWindow         = true
      };
      executorProcess = new Process {StartInfo = processInfo,EnableRaisingEvents = true};
      executorProcess.Exited += async (_,_) => await DisposeAsync();
      executorProcess.Start();
    }
    catch (Exception exception){
      startupException = exception;
    }
  }
}
