using System;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    ///  Defines common operations for provisioning changes on system session. (Such as retry transaction and process reprocessable exception).
    /// </summary>
    public interface ISystemSessionExecutor
    {
        /// <summary>
        ///  Execute action operation without returning any result.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="mode">The transaction mode.</param>
        /// <param name="failureHandlingStrategy">The strategy for handling transactions failure.</param>
        void Execute(Action action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy? failureHandlingStrategy = null);

        /// <summary>
        ///  Execute operation with returning result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="action">The action.</param>
        /// <param name="mode">The transaction mode.</param>
        /// <param name="failureHandlingStrategy">The strategy for handling transactions failure.</param>
        /// <returns></returns>
        TResult Execute<TResult>(Func<TResult> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy? failureHandlingStrategy = null);

        /// <summary>
        /// Execute action operation without returning any result.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="mode">The transaction mode.</param>
        /// <param name="failureHandlingStrategy">The strategy for handling transactions failure.</param>
        Task ExecuteAsync(Func<Task> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy? failureHandlingStrategy = null);

        /// <summary>
        /// Execute operation with returning result.
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="action">The action.</param>
        /// <param name="mode">The transaction mode.</param>
        /// <param name="failureHandlingStrategy">The strategy for handling transactions failure.</param>
        Task<TResult> ExecuteAsync<TResult>(Func<Task<TResult>> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy? failureHandlingStrategy = null);

    }
}
