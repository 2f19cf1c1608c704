/*
 * Composes two policies into one, so that each call passes through both of them in a fixed nesting
 * order.
 */
namespace DORSANEX.Kpi.Runtime.ErrorHandling;

public static class ExceptionPolicyExtensions
{
    public static ExceptionPolicy<T> Then<T>(this ExceptionPolicy<T> self, ExceptionPolicy<T> next) =>
        new ChainPolicy<T>(self, next);

    private class ChainPolicy<T> : ExceptionPolicy<T>
    {
        private readonly ExceptionPolicy<T> first;
        private readonly ExceptionPolicy<T> next;

        public ChainPolicy(ExceptionPolicy<T> first, ExceptionPolicy<T> next)
        {
            this.first = first;
            this.next = next;
        }

        /// <summary>
        /// next is the outer policy: a.Then(b) runs a inside b, so b only sees what escapes a, and
        /// a fallback placed after a retry policy fires only once the retries have ended.
        /// </summary>
        public override Task<T> ExecuteAsync(Func<Task<T>> Action) => next.ExecuteAsync(() => first.ExecuteAsync(Action));
    }
}
