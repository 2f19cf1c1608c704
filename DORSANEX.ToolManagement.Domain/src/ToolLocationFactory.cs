/*
 * Builds ToolLocation entities from their DTO. Each entity is created on the factory's session,
 * then its tool and action are looked up by id and its start and end are copied.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

public class ToolLocationFactory : EntityFactoryBase<ToolLocation, Dto.ToolLocation>
{
	protected override ToolLocation ConstructEntity(Dto.ToolLocation dto) => new(base.Session);

	protected override void InternalUpdate(ToolLocation entity, Dto.ToolLocation dto, bool isCreation)
    {
        // Both lookups run on the same session the entity was created on.
        entity.Tool = base.Session.Query.Single<Tool>(dto.ToolId);
		entity.Action = base.Session.Query.Single<ToolAction>(dto.ActionId);
		entity.End = dto.End;
		entity.Start = dto.Start;
	}

	public ToolLocationFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
