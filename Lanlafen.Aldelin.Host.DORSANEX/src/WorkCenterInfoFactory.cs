/*
 * Applies a work-center input model to an existing Equipment entity by copying its text fields and
 * rebuilding group links from the submitted group ids. Building a new entity from input is
 * refused.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Фабрика сущностей <see cref="Equipment"/>.
/// </summary>
public class WorkCenterInfoFactory : EntityFactoryBase<Equipment, WorkCenterInfoInputModel>
{
	protected override Equipment ConstructEntity(WorkCenterInfoInputModel dto)
	{
		throw new NotSupportedException();
	}

	protected override void InternalUpdate(Equipment entity, WorkCenterInfoInputModel dto, bool isCreation)
	{
		entity.Name = dto.Name;
		entity.ControlSystem = dto.ControlSystem;
		entity.Description = dto.Description;
		entity.InventoryNumber = dto.InventoryNumber;
		entity.Manufacturer = dto.Manufacturer;
		entity.Model = dto.Model;
		// Clearing first makes the submitted ids replace the old groups, so an empty array leaves
		// the entity with no groups.
		entity.EquipmentGroups.Clear();

		foreach (var selectedGroupId in dto.WorkCenterGroups)
		{
			entity.EquipmentGroups.Add(Query.Single<ReferenceBookOfGroupOfWorkingCenters>(selectedGroupId));
		}
	}

	public WorkCenterInfoFactory(IDatabaseContext databaseContext) : base(databaseContext)
	{
	}
}
