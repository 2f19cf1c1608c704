/*
 * Adapts synchronous work to a RetryPolicy<T> and discards T; the second overload returns the
 * value from the call that succeeded.
 */
using System.Threading.Tasks;

namespace DORSANEX.Core.ExceptionHandling;

public static class RetryPolicyExtensions
{
    public static async Task ExecuteAsync<T>(this RetryPolicy<T> policy, Action action)
    {
        await policy.ExecuteAsync(() =>
        {
            action();
            return Task.FromResult(default(T));
        });
    }

    public static async Task<TResult> ExecuteAsync<T, TResult>(this RetryPolicy<T> policy, Func<TResult> func)
    {
        TResult result = default;

        await policy.ExecuteAsync(() =>
        {
            // Set again on each attempt, and only a call that returns assigns it.
            result = func();
            return Task.FromResult(default(T));
        });

        return result;
    }
}
