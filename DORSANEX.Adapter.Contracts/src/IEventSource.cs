/*
 * Contract for a typed event source: observable streams, with or without previous events, a
 * sequence of previous events, and asynchronous handling of one event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Adapter.Contracts
{
    public interface IEventSource
    {
        IObservable<TEvent> EventsOf<TEvent>();
        IObservable<TEvent> EventsIncludingPreviousOf<TEvent>();
        IEnumerable<TEvent> PreviousEventsOf<TEvent>();
        Task HandleAsync(object currentEvent, CancellationToken timeoutExpiredToken = default);
    }
}
