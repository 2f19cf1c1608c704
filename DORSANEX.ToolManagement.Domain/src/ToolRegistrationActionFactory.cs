/*
 * Maps a registration-action DTO onto a ToolRegistrationAction created on the factory's session,
 * using the same mapping as the move and withdraw factories. Scalar fields are copied, and the
 * tool and the optional From and To locations are resolved by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

public class ToolRegistrationActionFactory : EntityFactoryBase<ToolRegistrationAction, Dto.ToolRegistrationAction>
{
	protected override ToolRegistrationAction ConstructEntity(Dto.ToolRegistrationAction dto)
	{
		return new(base.Session);
	}

	protected override void InternalUpdate(ToolRegistrationAction entity, Dto.ToolRegistrationAction dto, bool isCreation)
	{
		entity.Reason = dto.Reason;
		entity.Timestamp = dto.Timestamp;
		entity.Tool = base.Session.Query.Single<Tool>(dto.ToolId);
		// From and To are queried only when the DTO carries an id. For example, a null
		// ToolLocationToId leaves To null and runs no lookup.
		entity.From = dto.ToolLocationFromId.HasValue
			? base.Session.Query.Single<ToolLocation>(dto.ToolLocationFromId.Value)
			: null;
		entity.To = dto.ToolLocationToId.HasValue
			? base.Session.Query.Single<ToolLocation>(dto.ToolLocationToId.Value)
			: null;
		entity.UserId = dto.UserId;
	}

	public ToolRegistrationActionFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
