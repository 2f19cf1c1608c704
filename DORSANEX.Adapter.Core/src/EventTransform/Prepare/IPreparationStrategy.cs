/*
 * Turns one source event into zero or more events; PreparableType gives the event type a strategy
 * accepts.
 */
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.EventTransform.Prepare;

public interface IPreparationStrategy
{
	IEnumerable<EventInfo> Prepare(EventInfo sourceEvent);
	Type PreparableType { get; }
}

public interface IPreparationStrategy<T> : IPreparationStrategy where T : EventInfo
{
	IEnumerable<EventInfo> Prepare(T sourceEvent);
}
