/*
 * Supplies the event subscribers registered for a given event type.
 */
using System.Collections.Generic;

namespace DORSANEX.Core.EventHandling
{
    public interface ISubscribersProvider
    {
        IEnumerable<IEventSubscriber<T>> GetSubscribers<T>();
    }
}
