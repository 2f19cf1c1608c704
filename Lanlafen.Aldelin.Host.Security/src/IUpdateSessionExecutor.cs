using System;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Defines operation on primary session transactionally. 
    /// Those operation should be used to avoiding concurrency commits in transaction of primary session. 
    /// </summary>
    public interface IUpdateSessionExecutor
    {
        /// <summary>
        ///  Execute action operation without returning any result.
        /// </summary>
        /// <param name="action">The action.</param>
        void ExecuteTransactionally(Action action);

        /// <summary>
        /// Execute operation with returning result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="action">The action.</param>
        TResult ExecuteTransactionally<TResult>(Func<TResult> action);
    }
}
