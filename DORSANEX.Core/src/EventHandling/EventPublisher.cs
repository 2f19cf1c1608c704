/*
 * Publishes events in the background. PublishEvent queues the event and starts a drain task.
 * Queued events are published one at a time in queue order, and an interlocked flag lets only one
 * drain publish at once. Each event is dispatched by its runtime type to that type's subscribers,
 * and failures are logged, not thrown.
 */
namespace DORSANEX.Core.EventHandling;

using System.Reflection;
using System.Collections.Concurrent;
using System.Linq.Expressions;

using Microsoft.Extensions.Logging;

public sealed class EventPublisher : IEventPublisher
{
    private const int ExecuteTimeoutInSeconds = 60;

    public EventPublisher(ILogger logger, ISubscribersProvider subscribersProvider)
    {
        this.logger = logger;
        this.subscribersProvider = subscribersProvider;
    }

    private async Task GenericPublishEventAsync<T>(T currentEvent)
    {
        try
        {
            var subscribers = subscribersProvider.GetSubscribers<T>();
            // Subscribers run one after another; a failing subscriber is logged and the rest still
            // get the event.
            foreach (var subscriber in subscribers)
            {
                try
                {
                    // A new 60-second token for each subscriber, so a slow subscriber does not
                    // shorten the next one's time.
                    using var timeoutTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(ExecuteTimeoutInSeconds));
                    await subscriber.HandleAsync(currentEvent, timeoutTokenSource.Token).ConfigureAwait(continueOnCapturedContext: false);
                }
                catch (Exception e)
                {
                    logger.LogError(e, $"Exception during handling of event '{currentEvent}' by subscriber '{subscriber}'");
                }
            }
        }
        catch (Exception e)
        {
            logger.LogError(e, $"Exception during handling of event '{currentEvent}'");
        }
    }

    private Func<object, Task> BuildGenericPublishMethod(Type eventType)
    {
        var publisherMethod = GetType().GetMethod(nameof(GenericPublishEventAsync), BindingFlags.Instance | BindingFlags.NonPublic)
            .MakeGenericMethod(eventType);

        var parameter = Expression.Parameter(typeof(object));
        // Casts the object to eventType, so subscribers are resolved for the exact runtime type.
        // For example, an EntityIsAddedEvent<Order> reaches only
        // IEventSubscriber<EntityIsAddedEvent<Order>>, not subscribers of BaseEvent<Order>.
        var call = Expression.Call(Expression.Constant(this, GetType()), publisherMethod, Expression.Convert(parameter, eventType));

        return Expression.Lambda<Func<object, Task>>(call, parameter).Compile();
    }

    private Task PublishEventAsync(object currentEvent)
    {
        var eventType = currentEvent.GetType();
        if (!TypeSafePublishers.TryGetValue(eventType, out var publisher))
            publisher = TypeSafePublishers.GetOrAdd(eventType, BuildGenericPublishMethod(eventType));

        return publisher(currentEvent);
    }

    private async Task PublishQueuedEventsAsync()
    {
        while (eventsQueue.TryPeek(out _))
        {
            // If another drain holds the flag, this one stops; that drain checks the queue again
            // after releasing the flag, so it picks up what is left.
            if (!TryAcquireLock())
                break;

            try
            {
                if (eventsQueue.TryDequeue(out var item))
                    await PublishEventAsync(item).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                // Released in finally, so a throw while building or calling a publisher cannot
                // leave the flag set and stall later drains.
                ReleaseLock();
            }
        }
    }

    private bool TryAcquireLock()
    {
        // Try-lock: only the caller that moves 0 to 1 owns it; others leave the state untouched.
        return Interlocked.CompareExchange(ref publishState, 1, 0) == 0;
    }

    private void ReleaseLock()
    {
        Interlocked.Decrement(ref publishState);
    }

    public void PublishEvent(object currentEvent)
    {
        if (currentEvent == null)
            return;

        eventsQueue.Enqueue(currentEvent);

        // Returns at once; the caller never waits for subscribers or sees their errors.
        Task.Run(PublishQueuedEventsAsync);
    }

    private readonly ConcurrentQueue<object> eventsQueue = new ConcurrentQueue<object>();

    private ConcurrentDictionary<Type, Func<object, Task>> TypeSafePublishers = new();
    private readonly ILogger logger;
    private readonly ISubscribersProvider subscribersProvider;
    private int publishState;
}
