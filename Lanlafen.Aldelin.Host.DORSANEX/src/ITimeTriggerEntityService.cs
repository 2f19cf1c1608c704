/*
 * Get, update and delete time triggers; Update takes a DTO but returns the entity.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public interface ITimeTriggerEntityService
	{
		TimeTriggerDto Get(long id);

		TimeTriggerEntity Update(TimeTriggerDto dto);

		string Delete(long id);
	}
}
