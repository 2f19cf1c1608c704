using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Strategy for opening, repairing, testing and closing one kind of device connection. Callers pass
/// back the connection it returned, so the type parameter is the connection object itself.
/// </summary>
public interface IConnectionStrategy<T>
{
    /// <summary>
    /// Creates a new connection to the device according to strategy.
    /// </summary>
    /// <param name="token">Cancellation token</param>
    /// <returns>Connection object</returns>
    Task<T> ConnectAsync(CancellationToken token = default);

    /// <summary>
    /// Allows to implement soft reconnect. If there is already a connection that was marked as disfunctional, then strategy will have a possibility
    /// to dispose it appropriately and guide it towards establishing a new connection, or to rebuilding previous one.
    /// </summary>
    /// <param name="previousConnection">The old connection instance</param>
    Task<T> ReconnectAsync(T previousConnection, CancellationToken token = default);

    /// <summary>
    /// Counterpart to ConnectAsync; takes no token, so disposal cannot be cancelled midway.
    /// </summary>
    Task DisposeConnectionAsync(T currentConnection);

    /// <summary>
    /// Synchronous check; TestConnectionAsync below is the form that can be awaited and cancelled.
    /// </summary>
    bool IsConnected(T currentConnection);
    Task TestConnectionAsync(T session, CancellationToken token = default);
}
