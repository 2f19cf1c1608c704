/*
 * Carries an event's payload in a read-only Data property set at construction.
 */
namespace DORSANEX.Core.EventHandling.Events;

public class BaseEvent<TData>
{
	public TData Data { get; }

	public BaseEvent(TData data)
	{
		Data = data;
	}
}
