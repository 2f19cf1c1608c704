using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using DORSANEX.Core.Services;

namespace Lanlafen.DORSANEX.Common
{
  /// <summary>
  /// Manages a collection of connections and handles reconnection logic if a connection is lost.
  /// </summary>
  /// <typeparam name="TConnection">Connection type</typeparam>
  public class ConnectionManager<TConnection> : IAsyncDisposable
  {
    /// <summary>
    /// All connection work goes through this strategy, and DisposeAsync hands it the last
    /// connection to release.
    /// </summary>
    private readonly IConnectionStrategy<TConnection> strategy;
    private readonly TimeSpan reconnectionInterval;
    private readonly ILogger logger;
    private readonly IDateTimeOffsetProvider timeProvider;
    private readonly Func<IDisposable> loggerScopeFactory;

    /// <summary>
    /// Null until the first connect succeeds. Once set, later attempts go through ReconnectAsync
    /// with this instance instead of ConnectAsync.
    /// </summary>
    private TConnection currentConnection;

    /// <summary>
    /// Set after every completed attempt, whether it succeeded or failed, and when the cycle ends
    /// with no result.
    /// </summary>
    private DateTimeOffset? connectionAttemptTimestamp;

    private readonly TaskCompletionSource<bool> disposeAwaiter = new TaskCompletionSource<bool>();
    private readonly TaskCompletionSource<bool> reconnectionCycleCompletion = new TaskCompletionSource<bool>();
    /// <summary>
    /// This is a one-shot signal. AwaitForInvalidationAsync swaps in a fresh source once it has
    /// fired, so later Invalidate calls can wake the loop again.
    /// </summary>
    private TaskCompletionSource<bool> invalidationAwaiter = new TaskCompletionSource<bool>();
    /// <summary>
    /// Callers of ExecuteAsync wait on this task. A completed source is replaced only when a new
    /// attempt starts, so callers keep seeing the last result until then.
    /// </summary>
    private TaskCompletionSource<TConnection> connectionSource = new TaskCompletionSource<TConnection>();
    private readonly CancellationTokenSource disposeToken = new CancellationTokenSource();

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionManager{TConnection}"/> class.
    /// </summary>
    /// <param name="handlingStrategy">Strategy defining how connections are established and managed</param>
    /// <param name="reconnectionInterval">Interval between reconnection attempts</param>
    /// <param name="logger">Logging instance used to log connection manager events</param>
    /// <param name="timeProvider">Time provider to get the current time</param>
    /// <param name="loggerScopeFactory">Custom scope uses for logging</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the reconnection interval is less than one second</exception>
    public ConnectionManager(IConnectionStrategy<TConnection> handlingStrategy, TimeSpan reconnectionInterval, ILogger logger, IDateTimeOffsetProvider timeProvider,
      Func<IDisposable>? loggerScopeFactory = null)
    {
      // Because of this floor, a run of failed attempts waits at least one second between tries.
      if(reconnectionInterval < TimeSpan.FromSeconds(1)) {
        throw new ArgumentOutOfRangeException(nameof(reconnectionInterval), "Can't be less than 1 second");
      }

      this.strategy = handlingStrategy ?? throw new ArgumentNullException(nameof(handlingStrategy));
      this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
      this.timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
      this.loggerScopeFactory = loggerScopeFactory;
      this.reconnectionInterval = reconnectionInterval;

      // The reconnection loop is started here and not awaited. DisposeAsync waits for it through
      // reconnectionCycleCompletion.
      _ = Task.Run(ReconnectionCycleAsync);
    }

    private Task<TConnection> ConnectAsync()
    {
      // An existing connection is passed back to the strategy for reconnection, so the strategy
      // can reuse or replace it.
      return currentConnection != null
        ? strategy.ReconnectAsync(currentConnection, disposeToken.Token)
        : strategy.ConnectAsync(disposeToken.Token);
    }

    private async Task<bool> RequiresConnectionAsync()
    {
      // The connection is tested only if one exists and the last attempt succeeded. Any exception
      // from the test is treated as a lost connection.
      if(currentConnection == null || !IsConnected()) {
        return true;
      }

      try {
        await strategy.TestConnectionAsync(currentConnection, disposeToken.Token);
        return false;
      }
      catch {
        return true;
      }
    }

    private Task AwaitForReconnectionDelayAsync()
    {
      return Task.Delay(reconnectionInterval, disposeToken.Token);
    }

    private void RefreshConnectionAttemptTimestamp()
    {
      connectionAttemptTimestamp = timeProvider.UtcNow;
    }

    private async Task ReconnectionCycleAsync()
    {
      using(loggerScopeFactory?.Invoke()) {
        try {
          while(!disposeToken.Token.IsCancellationRequested) {
            if(await RequiresConnectionAsync()) {
              try {
                // A completed source is replaced before the attempt, so this attempt's result can
                // be set without throwing. A pending source is kept so that callers already
                // waiting get this result.
                connectionSource = connectionSource.Task.IsCompleted
                  ? new TaskCompletionSource<TConnection>()
                  : connectionSource;

                currentConnection = await ConnectAsync();
                connectionSource.SetResult(currentConnection);
                RefreshConnectionAttemptTimestamp();
              }
              catch(Exception ex) {
                connectionSource.SetException(ex);
                RefreshConnectionAttemptTimestamp();
              }
            }

            // After a failure the loop retries on a timer. After a success it sleeps until
            // Invalidate or dispose.
            if(connectionSource.Task.IsFaulted) {
              await AwaitForReconnectionDelayAsync();
            }
            else {
              await AwaitForInvalidationAsync();
            }
          }

          // Callers still waiting at shutdown get an ObjectDisposedException instead of waiting
          // forever.
          if(!connectionSource.Task.IsCompleted) {
            connectionSource.TrySetException(new ObjectDisposedException("Connection is disposed"));
            RefreshConnectionAttemptTimestamp();
          }
        }
        catch(Exception ex) {
          logger.LogCritical(ex, "Reconnection cycle is corrupted");
        }
        finally {
          // This must always complete, because DisposeAsync waits on it before it releases the
          // connection.
          reconnectionCycleCompletion.SetResult(true);
        }
      }
    }

    private async Task AwaitForInvalidationAsync()
    {
      // Dispose also wakes this wait, so the loop can see the cancelled token and exit.
      await Task.WhenAny(invalidationAwaiter.Task, disposeAwaiter.Task);
      logger.LogDebug("Connection was invalidated");
      invalidationAwaiter = new TaskCompletionSource<bool>();
    }

    /// <summary>
    /// Invalidates the current connection, making the connection manager to reconnect.
    /// </summary>
    public void Invalidate()
    {
      invalidationAwaiter.TrySetResult(true);
    }


    /// <summary>
    /// Executes command, which requires connection.
    /// </summary>
    /// <param name="command">Provided command</param>
    /// <returns>Command result</returns>
    public async Task<TResult> ExecuteAsync<TResult>(Func<TConnection, Task<TResult>> command)
    {
      // Waits for the first attempt that completes. If that attempt failed, its exception is
      // rethrown here.
      var connection = await connectionSource.Task;
      return await command.Invoke(connection);
    }


    /// <summary>
    /// Executes command, which requires connection.
    /// </summary>
    /// <param name="command">Provided command</param>
    /// <returns>Command result</returns>
    public async Task ExecuteAsync(Func<TConnection, Task> command)
    {
      var connection = await connectionSource.Task;
      await command.Invoke(connection);
    }

    private async Task DisposeConnectionAsync(TConnection connection)
    {
      try {
        await strategy.DisposeConnectionAsync(connection);
      }
      catch(Exception ex) {
        logger.LogWarning(ex, "Exception during connection dispose");
      }
    }

    /// <summary>
    /// Asynchronously releases the unmanaged resources used by the ConnectionManager object.
    /// </summary>
    /// <returns>Task object</returns>
    public async ValueTask DisposeAsync()
    {
      GC.SuppressFinalize(this);
      // Cancel first so the loop and any pending delay or strategy call stop, then wait for the
      // loop before the connection is released.
      await disposeToken.CancelAsync();
      disposeAwaiter.SetResult(true);
      await reconnectionCycleCompletion.Task;
      if(currentConnection != null) {
        await DisposeConnectionAsync(currentConnection);
      }

      disposeToken.Dispose();
    }

    /// <summary>
    /// Determines whether the ConnectionManager is currently connected to its designated endpoint.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if the ConnectionManager is connected; otherwise, <c>false</c>.
    /// </returns>
    public bool IsConnected()
    {
      // This is false when the last attempt failed, even if an older connection object still
      // exists.
      return connectionSource.Task.IsCompletedSuccessfully
             && currentConnection is { } connection
             && strategy.IsConnected(connection);
    }

    /// <summary>
    /// Tries to get the exception of the last failed connection attempt.
    /// </summary>
    /// <param name="currentException">Current exception in all an issue occurred</param>
    /// <returns>Returns true if exception is present, otherwise false</returns>
    public bool TryGetCurrentException(out Exception? currentException)
    {
      currentException = null;
      if(connectionSource.Task.IsFaulted) {
        // Task.Exception is an AggregateException that wraps the exception from the failed
        // attempt.
        currentException = connectionSource.Task.Exception;
      }

      return currentException != null;
    }
  }
}
