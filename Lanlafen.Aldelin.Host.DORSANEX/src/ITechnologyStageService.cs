/*
 * Contract for technology stages: queryable and single lookup, creation inside a technology
 * version, removal, reordering, and attaching or detaching equipment and equipment groups by
 * arrays of ids.
 */
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ITechnologyStageService
{
	IQueryable<TechnologyStageThinModel> Get();

	TechnologyStageThinModel Get(long id);

	TechnologyStageThinModel Create(TechnologyVersion technologyVersion, string name);

	void Remove(long stageId);

	WorkCenterGroupItemModel[] GetStageWorkCenterItems(long stageId);

	void AddEquipment(long stageId, long[] list);

	void AddEquipmentGroup(long stageId, long[] list);

	void RemoveEquipment(long stageId, long[] itemIds);

	bool ReorderStage(long id, int order);
}
