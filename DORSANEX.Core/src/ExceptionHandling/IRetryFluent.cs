/*
 * Fluent builder for retry handling: chained calls add handled exception types and a delay, then
 * Build or Fallback ends the chain.
 */
using System;

namespace DORSANEX.Core.ExceptionHandling
{
    public interface IRetryFluent<T>
    {
        IRetryFluent<T> On<TException>(int? times = null, Action<Exception, int> onExceptionCallback = null) where TException : Exception;
        IRetryFluent<T> WithDelay(TimeSpan delay);
        RetryPolicy<T> Build();
        ExceptionPolicy<T> Fallback<TException>(Func<TException, T> p) where TException : Exception;
    }
}
