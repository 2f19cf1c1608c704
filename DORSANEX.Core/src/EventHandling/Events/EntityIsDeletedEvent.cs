/*
 * Carries a long in Data; TEntity only tells event types apart per entity.
 */
namespace DORSANEX.Core.EventHandling.Events;

public class EntityIsDeletedEvent<TEntity> : BaseEvent<long>
{
	public EntityIsDeletedEvent(long data) : base(data)
	{
	}
}
