/*
 * Supplies the event-manager events that already exist, as an array.
 */
using Lanlafen.DORSANEX.EventManager;

namespace DORSANEX.Adapter.Core.EventSourcing
{
	public interface IEventSourceEventsProvider
	{
		EventInfo[] GetExistingEvents();
	}
}
