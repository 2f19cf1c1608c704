/*
 * Finds the subscribers for each event type once and caches them as proxies. It resolves every
 * IEventSubscriber<T> registration in a throwaway scope and keeps only their distinct concrete
 * types. Each type is wrapped in a SubscriberProxy, which resolves a fresh subscriber in its own
 * scope for each event, so the instances resolved here only reveal the types.
 */
namespace DORSANEX.Core.EventHandling;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

public class ScopedSubscribersProvider : ISubscribersProvider
{
    private readonly IServiceScopeFactory serviceScopeFactory;
    private readonly ILogger logger;
    private readonly ConcurrentDictionary<Type, IEventSubscriber[]> subscriberContainers = new ConcurrentDictionary<Type, IEventSubscriber[]>();

    public ScopedSubscribersProvider(IServiceScopeFactory serviceScopeFactory, ILogger logger)
    {
        this.serviceScopeFactory = serviceScopeFactory;
        this.logger = logger;
    }

    public IEnumerable<IEventSubscriber<T>> GetSubscribers<T>()
    {
        var eventType = typeof(T);

        try
        {
            if (!subscriberContainers.TryGetValue(eventType, out var proxies))
                proxies = subscriberContainers.GetOrAdd(eventType, GetSubscribersFromServices<T>());

            return proxies.Cast<IEventSubscriber<T>>();
        }
        catch (Exception e)
        {
            logger.LogError(e, "Exception during resolving subscribers of event '" + eventType.Name + "'");
            // Logged here with the event type's name, then rethrown for the caller.
            throw;
        }
    }

    private IEventSubscriber<T>[] GetSubscribersFromServices<T>()
    {
        using var scope = serviceScopeFactory.CreateScope();

        var interfaceType = typeof(IEventSubscriber<>).MakeGenericType(typeof(T));

        // Distinct by concrete type: two registrations of the same class give one proxy, so that
        // class handles each event once.
        return scope.ServiceProvider.GetServices(interfaceType).Cast<IEventSubscriber>().Select(x => x.GetType()).Distinct().Select(x => BuildProxy<T>(x, scope.ServiceProvider)).ToArray();
    }

    private IEventSubscriber<TEvent> BuildProxy<TEvent>(Type subscriberType, IServiceProvider provider)
    {
        var proxyType = typeof(SubscriberProxy<,>).MakeGenericType(subscriberType, typeof(TEvent));

        var executorType = typeof(DORSANEX.Core.DependencyInjection.IInScopeExecutor<>).MakeGenericType(subscriberType);
        var constructorInfo = proxyType.GetConstructor(new[] { executorType });

        // The executor later requests the subscriber by its concrete type, so that type must be
        // resolvable as itself, and IInScopeExecutor<> must be registered.
        var executorGuy = provider.GetService(executorType);
        return (IEventSubscriber<TEvent>)constructorInfo.Invoke(new[] { executorGuy });
    }
}
