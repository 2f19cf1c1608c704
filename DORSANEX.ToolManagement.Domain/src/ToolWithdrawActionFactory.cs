/*
 * Maps a withdraw-action DTO onto a ToolWithdrawAction created on the factory's session. Reason,
 * timestamp and user id are copied, and the tool and any given From and To locations are resolved
 * by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

public class ToolWithdrawActionFactory : EntityFactoryBase<ToolWithdrawAction, Dto.ToolWithdrawAction>
{
	protected override ToolWithdrawAction ConstructEntity(Dto.ToolWithdrawAction dto)
	{
		return new(base.Session);
	}

	protected override void InternalUpdate(ToolWithdrawAction entity, Dto.ToolWithdrawAction dto, bool isCreation)
	{
		entity.Reason = dto.Reason;
		entity.Timestamp = dto.Timestamp;
		entity.Tool = base.Session.Query.Single<Tool>(dto.ToolId);
		// The trailing ! only silences the compiler's nullable warning on the lookup result. At
		// run time these lines behave like the unmarked lookups in the other action factories.
		entity.From = dto.ToolLocationFromId.HasValue
			? base.Session.Query.Single<ToolLocation>(dto.ToolLocationFromId.Value)!
			: null;
		entity.To = dto.ToolLocationToId.HasValue
			? base.Session.Query.Single<ToolLocation>(dto.ToolLocationToId.Value)!
			: null;
		entity.UserId = dto.UserId;
	}

	public ToolWithdrawActionFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
