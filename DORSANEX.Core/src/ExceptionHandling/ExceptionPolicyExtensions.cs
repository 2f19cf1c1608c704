/*
 * Composes two policies with Then, so a chain acts as one ExceptionPolicy.
 */
namespace DORSANEX.Core.ExceptionHandling;

public static class ExceptionPolicyExtensions
{
    public static ExceptionPolicy<T> Then<T>(this ExceptionPolicy<T> self, ExceptionPolicy<T> next)
    {
        return new ChainPolicy<T>(self, next);
    }

    private class ChainPolicy<T> : ExceptionPolicy<T>
    {
        private readonly ExceptionPolicy<T> first;
        private readonly ExceptionPolicy<T> next;

        public ChainPolicy(ExceptionPolicy<T> first, ExceptionPolicy<T> next)
        {
            this.first = first;
            this.next = next;
        }

        public override Task<T> ExecuteAsync(Func<Task<T>> Action)
        {
            // self runs innermost and next wraps it: in retry.Then(fallback), the fallback sees an
            // exception only after the retries give up.
            return next.ExecuteAsync(() => first.ExecuteAsync(Action));
        }
    }
}
