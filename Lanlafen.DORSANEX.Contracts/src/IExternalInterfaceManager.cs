using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Contracts
{
  /// <summary>
  /// A manager owns one interface's configuration and state. Enable, Disable and Update return the
  /// resulting state or configuration. EnableInBackground returns without waiting for the outcome.
  /// </summary>
  public interface IExternalInterfaceManager<TConfig> : IAsyncDisposable, IDisposable
  {
    TConfig GetConfig();
    ExternalInterfaceState GetState();
    Task<ExternalInterfaceState> Enable(CancellationToken token);
    Task<ExternalInterfaceState> Disable(CancellationToken token);
    Task<TConfig> Update(TConfig configuration, CancellationToken token);

    /// Performs enable action asynchronously, in background.
    /// This is intented for use cases and part of API where
    /// host service start-up routine can initiate and skip waiting foe operation result.
    void EnableInBackground();
  }
}
