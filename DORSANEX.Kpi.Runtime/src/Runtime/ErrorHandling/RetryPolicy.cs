/*
 * Repeats an async action until it succeeds or the decision function declines another try, calling
 * hooks on success and on final failure. The extension methods adapt synchronous actions,
 * value-returning functions and plain tasks to the same loop, using default(T) as the policy's own
 * result.
 */
namespace DORSANEX.Kpi.Runtime.ErrorHandling;

public class RetryPolicy<T> : ExceptionPolicy<T>
{
    private readonly Func<Exception, Task<bool>> shouldRetry;
    private readonly Action onSuccess;
    private readonly Action onError;

    public RetryPolicy(Func<Exception, Task<bool>> shouldRetry)
        : this(shouldRetry, onSuccess: () => { }, onError: () => { })
    {
    }

    public RetryPolicy(Func<Exception, Task<bool>> shouldRetry, Action onSuccess, Action onError)
    {
        this.shouldRetry = shouldRetry ?? throw new ArgumentException("shouldRetry", "Argument should not be null");
        this.onSuccess = onSuccess ?? (() => { });
        this.onError = onError ?? (() => { });
    }

    public override async Task<T> ExecuteAsync(Func<Task<T>> Action)
    {
        while (true)
        {
            try
            {
                var result = await Action();
                onSuccess();
                return result;
            }
            catch (Exception e)
            {
                // Exceptions thrown by shouldRetry itself escape the loop without onError being
                // called.
                var retry = await shouldRetry(e);
                if (!retry)
                {
                    onError();
                    // A bare throw rethrows the caught exception and keeps its original stack
                    // trace.
                    throw;
                }
            }
        }
    }
}

public static class RetryPolicyExtensions
{
    public static async Task ExecuteAsync<T>(this RetryPolicy<T> policy, Action action) =>
        await policy.ExecuteAsync(() =>
        {
            action();
            return Task.FromResult(default(T));
        });

    public static async Task<TO> ExecuteAsync<T, TO>(this RetryPolicy<T> policy, Func<TO> func)
    {
        TO result = default;
        // The real result travels through the captured local, because the policy's T result is
        // only a default placeholder; the local holds the value from the attempt that succeeded.
        await policy.ExecuteAsync(() =>
        {
            result = func();
            return Task.FromResult(default(T));
        });
        return result;
    }

    public static Task ExecuteAsync<T>(this RetryPolicy<T> policy, Func<Task> func) =>
        policy.ExecuteAsync(async () =>
        {
            await func();
            return default(T);
        });
}
