/*
 * Runs caller delegates inside a new session opened from the domain, choosing the transactional,
 * non-transactional or reprocessing path through the SessionExtensions methods, and disposes that
 * session when the call ends. The async variants do not open a session: they defer the delegate
 * until the current session's outermost transaction completes, or hand it straight to the thread
 * pool when no session is current.
 */
using System;
using System.Threading.Tasks;
using Lanlafen.Orm;

namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <inheritdoc />
  public class SessionExecutor: ISessionExecutor
  {
    private readonly Domain domain;

    /// <summary>
    /// Creates an instance of <see cref="SessionExecutor"/>
    /// </summary>
    /// <param name="domain">An instance of <see cref="Domain"/></param>
    public SessionExecutor(Domain domain)
    {
      this.domain = domain ?? throw new ArgumentNullException(nameof(domain));
    }

    /// <inheritdoc />
    public void Execute(Action action, TransactionMode mode = TransactionMode.Transactionally)
    {
      // Disposed when the method exits, whether the delegate returns or throws.
      using var session = domain.OpenSession();
      switch (mode) {
      case TransactionMode.Transactionally:
        session.ExecuteTransactionally(action);
        break;
      case TransactionMode.NonTransactionally:
        session.ExecuteNonTransactionally(action);
        break;
      case TransactionMode.TransactionallyWithReprocessing:
        session.ExecuteTransactionallyWithReprocessing(action);
        break;
      default:
        // An undefined value such as (TransactionMode)3 throws before any delegate runs, and the
        // opened session is still disposed.
        throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }

    /// <inheritdoc />
    public TResult Execute<TResult>(Func<TResult> action, TransactionMode mode = TransactionMode.Transactionally)
    {
      using var session = domain.OpenSession();
      switch (mode) {
      case TransactionMode.Transactionally:
        return session.ExecuteTransactionally(action);
      case TransactionMode.NonTransactionally:
        return session.ExecuteNonTransactionally(action);
      case TransactionMode.TransactionallyWithReprocessing:
        return session.ExecuteTransactionallyWithReprocessing(action);
      default:
        throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }

    /// <inheritdoc />
    public void ExecuteAsync(Action action)
    {
      // With an active session the callback waits for the outermost transaction; if that session
      // has no transaction it goes to the thread pool at once.
      if (Session.Current != null) {
        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(_ => action(), null);
      }
      else {
        // The task is not awaited, so the call returns without waiting for the action.
        Task.Run(action);
      }
    }

    /// <inheritdoc />
    public void ExecuteAsync<TState>(Action<TState> action, TState state)
    {
      if (Session.Current != null) {
        // The state travels as the object userState and is cast back to TState inside the
        // callback.
        Session.Current.ExecuteAsyncAfterOutermostTransactionCompleted(x => action((TState)x), state);
      }
      else {
        Task.Run(() => action(state));
      }
    }
  }
}
