using System;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Ислполнитель сессии с пользователем.  </summary>
    public interface ICommonSessionExecutor
    {
        /// <summary>
        /// Every overload defaults to TransactionMode.Normal and a null
        /// HandleReprocessableExceptionStrategy unless the caller passes one. The generic forms
        /// return the action's result.
        /// </summary>
        void Execute(string userSid, Action action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null);

        TResult Execute<TResult>(string userSid, Func<TResult> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null);

        Task ExecuteAsync(string userSid, Func<Task> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null);

        Task<TResult> ExecuteAsync<TResult>(string userSid, Func<Task<TResult>> action, TransactionMode mode = TransactionMode.Normal, HandleReprocessableExceptionStrategy failureHandlingStrategy = null);
    }
}
