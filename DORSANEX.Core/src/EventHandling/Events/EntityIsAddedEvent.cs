/*
 * Event whose payload is the added entity; TEntity selects its subscribers.
 */
namespace DORSANEX.Core.EventHandling.Events;

public class EntityIsAddedEvent<TEntity> : BaseEvent<TEntity>
{
	public EntityIsAddedEvent(TEntity data) : base(data)
    {
    }
}
