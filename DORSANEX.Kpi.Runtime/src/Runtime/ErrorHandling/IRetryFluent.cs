/*
 * Fluent retry builder: register exception types with optional retry counts and callbacks, set a
 * delay, then build a policy or fallback.
 */
using System;

namespace DORSANEX.Kpi.Runtime.ErrorHandling
{
    public interface IRetryFluent<T>
    {
        IRetryFluent<T> On<TE>(int? times = default, Action<Exception, int> onExceptionCallback = default) where TE : Exception;
        IRetryFluent<T> WithDelay(TimeSpan delay);
        RetryPolicy<T> Build();
        ExceptionPolicy<T> Fallback<TE>(Func<TE, T> p) where TE : Exception;
    }
}
