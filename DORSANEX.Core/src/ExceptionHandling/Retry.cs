/*
 * Fluent builder for retry policies. Each On<TException> adds a handler with an optional retry
 * limit and a callback, and WithDelay sets a pause between attempts. Build makes a RetryPolicy
 * whose per-handler counters reset whenever an execution succeeds or gives up. Fallback wraps the
 * built retries in a FallbackPolicy.
 */
namespace DORSANEX.Core.ExceptionHandling;

public class Retry<T>
{
    public static IRetryFluent<T> On<TException>(int? times = null, Action<Exception, int> onExceptionCallback = null)
        where TException : Exception
    {
        return new RetryFluent().On<TException>(times, onExceptionCallback);
    }

    private class RetryFluent : IRetryFluent<T>
    {
        private readonly List<Handler> exceptionsList = new List<Handler>();

        private TimeSpan delay = TimeSpan.Zero;

        private class Handler
        {
            public Type exceptionType;

            public int? maxRepeatCount;

            public Action<Exception, int> onExceptionCallback;

            public bool CanHandle(Type e)
            {
                // Also matches subclasses of the registered type.
                return exceptionType.IsAssignableFrom(e);
            }
        }

        public IRetryFluent<T> On<TException>(int? repeatCount = null,
            Action<Exception, int> onExceptionCallback = null) where TException : Exception
        {
            exceptionsList.Add(new Handler
            {
                exceptionType = typeof(TException),
                maxRepeatCount = repeatCount,
                onExceptionCallback = onExceptionCallback ?? ((_, __) => { })
            });

            return this;
        }

        public IRetryFluent<T> WithDelay(TimeSpan delay)
        {
            this.delay = delay;

            return this;
        }

        public RetryPolicy<T> Build()
        {
            // One counter per handler, shared by every execution of the built policy.
            var counters = new int[exceptionsList.Count];

            return new RetryPolicy<T>(
                CreateRetryHandler(counters),
                () => Array.Clear(counters, 0, counters.Length),
                () => Array.Clear(counters, 0, counters.Length));
        }

        public ExceptionPolicy<T> Fallback<TException>(Func<TException, T> p) where TException : Exception
        {
            return Build().Then(new FallbackPolicy<T, TException>(p));
        }

        private Func<Exception, Task<bool>> CreateRetryHandler(int[] counters)
        {
            return async e =>
            {
                // The first registered handler that matches wins, so registering On<Exception>
                // before On<IOException> hides the latter.
                var index = exceptionsList.FindIndex(h => h.CanHandle(e.GetType()));

                bool result;
                if (index < 0)
                {
                    result = false;
                }
                else
                {
                    // With no limit it retries forever without counting. With a limit of 2, the
                    // post-increment test is true at 0 and 1 and false at 2: two retries, three
                    // attempts.
                    result = !exceptionsList[index].maxRepeatCount.HasValue
                       || (counters[index]++ < exceptionsList[index].maxRepeatCount);
                    // Called even when giving up, with the count after the increment (1, 2, then 3
                    // for a limit of 2), or 0 when there is no limit.
                    exceptionsList[index].onExceptionCallback(e, counters[index]);
                }

                if (result && delay != TimeSpan.Zero)
                {
                    await Task.Delay(delay);
                }

                return result;
            };
        }
    }

    public Retry()
    {
    }
}
