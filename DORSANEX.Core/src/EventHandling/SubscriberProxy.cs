/*
 * Stands in for a subscriber type and runs each event on a fresh subscriber resolved in its own
 * scope; ToString reports the subscriber type for log messages.
 */
namespace DORSANEX.Core.EventHandling;

using DORSANEX.Core.DependencyInjection;

public class SubscriberProxy<TSubscriber, TEvent> : IEventSubscriber<TEvent>
    where TSubscriber : class, IEventSubscriber<TEvent>
{
    private readonly IInScopeExecutor<TSubscriber> executor;

    public SubscriberProxy(IInScopeExecutor<TSubscriber> executor)
    {
        this.executor = executor;
    }

    public Task HandleAsync(TEvent currentEvent, CancellationToken timeoutExpiredToken)
    {
        // A token that is already cancelled skips the handler entirely, without creating a scope.
        if (timeoutExpiredToken.IsCancellationRequested)
            return Task.CompletedTask;

        return executor.ExecuteAsync((subscriber, token) => subscriber.HandleAsync(currentEvent, token), timeoutExpiredToken);
    }

    public override string ToString()
    {
        return typeof(TSubscriber).FullName;
    }
}
