/*
 * Event whose payload is the updated entity; TEntity selects its subscribers.
 */
namespace DORSANEX.Core.EventHandling.Events;

public class EntityIsUpdatedEvent<TEntity> : BaseEvent<TEntity>
{
	public EntityIsUpdatedEvent(TEntity data) : base(data)
	{
	}
}
