/*
 * Builds retry policies fluently. Each On<TE> registers an exception type with an optional limit
 * and callback, WithDelay sets a pause between attempts, and Build wraps the registrations in a
 * RetryPolicy. Its per-handler counters are shared by every execution of one built policy and are
 * cleared after each success or final failure. Fallback places a FallbackPolicy outside the built
 * policy.
 */
namespace DORSANEX.Kpi.Runtime.ErrorHandling;

public class Retry<T>
{
    public static IRetryFluent<T> On<TE>(int? times = null,
                                         Action<Exception, int> onExceptionCallback = null)
        where TE : Exception => new RetryFluent().On<TE>(times, onExceptionCallback);

    private class RetryFluent : IRetryFluent<T>
    {
        private readonly List<Handler> exceptionsList = new();
        private TimeSpan delay = TimeSpan.Zero;

        public IRetryFluent<T> On<TE>(int? repeatCount = null,
                                      Action<Exception, int> onExceptionCallback = null)
            where TE : Exception
        {
            exceptionsList.Add(new()
            {
                exceptionType = typeof(TE),
                maxRepeatCount = repeatCount,
                onExceptionCallback = onExceptionCallback ?? ((_, _) => { })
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
            var counters = new int[exceptionsList.Count];
            return new(CreateRetryHandler(counters), () => Array.Clear(counters, 0, counters.Length),
                       () => Array.Clear(counters, 0, counters.Length));
        }

        public ExceptionPolicy<T> Fallback<TE>(Func<TE, T> p) where TE : Exception => Build().Then(new FallbackPolicy<T, TE>(p));

        private Func<Exception, Task<bool>> CreateRetryHandler(int[] counters) => async e =>
        {
            // The first registration whose type is assignable from the thrown type wins, so
            // narrower types must be registered before broader ones.
            var index = exceptionsList.FindIndex(h => h.CanHandle(e.GetType()));
            // Counters advance only for limited handlers. With times 2 the checks run 0<2, 1<2,
            // then 2<2, which gives two retries, three attempts and callback counts 1, 2, 3.
            var repeat = index >= 0 && (!exceptionsList[index].maxRepeatCount.HasValue ||
                                        counters[index]++ < exceptionsList[index].maxRepeatCount);
            if (index >= 0)
                exceptionsList[index].onExceptionCallback(e, counters[index]);

            if (repeat && delay != TimeSpan.Zero) await Task.Delay(delay);
            return repeat;
        };

        private class Handler
        {
            public Type exceptionType;
            public int? maxRepeatCount;
            public Action<Exception, int> onExceptionCallback;

            public bool CanHandle(Type e) => this.exceptionType.IsAssignableFrom(e);
        }
    }
}
