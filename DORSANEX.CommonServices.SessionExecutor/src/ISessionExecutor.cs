using System;

namespace DORSANEX.CommonServices.SessionExecutor
{
  /// <summary>
  /// An executor of delegates
  /// </summary>
  public interface ISessionExecutor
  {
    /// <summary>
    /// Executes the delegate.
    /// </summary>
    /// <remarks>
    /// Session is not available in delegate!
    /// </remarks>
    /// <param name="action">The <see cref="Action"/>.</param>
    /// <param name="mode">The transaction mode. <see cref="TransactionMode.Transactionally"/> by default.</param>
    void Execute(Action action, TransactionMode mode = TransactionMode.Transactionally);

    /// <summary>
    /// Executes the delegate.
    /// </summary>
    /// <remarks>
    /// Session is not available in delegate!
    /// </remarks>
    /// <typeparam name="TResult">The type of action result.</typeparam>
    /// <param name="action">The <see cref="Func{TResult}"/>.</param>
    /// <param name="mode">The transaction mode. <see cref="TransactionMode.Transactionally"/> by default.</param>
    TResult Execute<TResult>(Func<TResult> action, TransactionMode mode = TransactionMode.Transactionally);

    /// <summary>
    /// Execute the delegate asynchronously
    /// </summary>
    /// <remarks>
    /// Session is not available in delegate!
    /// </remarks>
    /// <param name="action">The action to execute.</param>
    /// <seealso cref="SessionExtensions.ExecuteAsyncAfterOutermostTransactionCompleted"/>.
    void ExecuteAsync(Action action);

    /// <summary>
    /// Execute the delegate asynchronously
    /// </summary>
    /// <remarks>
    /// Session is not available in delegate!
    /// </remarks>
    /// <param name="action">The action to execute.</param>
    /// <param name="state">The state.</param>
    /// <seealso cref="SessionExtensions.ExecuteAsyncAfterOutermostTransactionCompleted"/>.
    void ExecuteAsync<TState>(Action<TState> action, TState state);
  }
}
