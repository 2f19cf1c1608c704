/*
 * Runs the operation again and again until it succeeds or shouldRetry says stop. onSuccess runs
 * after a success, and onError runs just before the last exception is rethrown.
 */
namespace DORSANEX.Core.ExceptionHandling;

using System.Threading.Tasks;

public class RetryPolicy<T> : ExceptionPolicy<T>
{
    private readonly Func<Exception, Task<bool>> shouldRetry;
    private readonly Action onSuccess;
    private readonly Action onError;

    public RetryPolicy(Func<Exception, Task<bool>> shouldRetry) : this(shouldRetry, () => { }, () => { })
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
                var res = await Action();
                onSuccess();

                return res;
            }
            catch (Exception ex)
            {
                // shouldRetry may await before the next attempt, as the delay in Retry does; an
                // exception it throws replaces the original, and onError is then skipped.
                var retry = await shouldRetry(ex);
                if (!retry)
                {
                    onError();

                    throw;
                }
            }
        }
    }
}
