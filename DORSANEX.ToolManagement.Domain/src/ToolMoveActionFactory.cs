/*
 * Maps a move-action DTO onto a ToolMoveAction created on the factory's session. Reason, timestamp
 * and user id are copied as they are, and the tool and both endpoint locations are resolved by id
 * through the session query.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

public class ToolMoveActionFactory : EntityFactoryBase<ToolMoveAction, Dto.ToolMoveAction>
{
	protected override ToolMoveAction ConstructEntity(Dto.ToolMoveAction dto) => new (base.Session);

	protected override void InternalUpdate(ToolMoveAction entity, Dto.ToolMoveAction dto, bool isCreation)
	{
        entity.Reason = dto.Reason;
		entity.Timestamp = dto.Timestamp;
		entity.Tool = base.Session.Query.Single<Tool>(dto.ToolId);
		// A missing source or target id sets that end to null without a query. For example, a null
		// ToolLocationFromId gives From = null.
		entity.From = dto.ToolLocationFromId.HasValue
			? base.Session.Query.Single<ToolLocation>(dto.ToolLocationFromId.Value)
			: null;
		entity.To = dto.ToolLocationToId.HasValue
			? base.Session.Query.Single<ToolLocation>(dto.ToolLocationToId.Value)
			: null;
		entity.UserId = dto.UserId;
	}

	public ToolMoveActionFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
