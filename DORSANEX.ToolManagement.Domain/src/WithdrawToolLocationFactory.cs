/*
 * Builds WithdrawToolLocation entities from WithdrawLocation DTOs on the factory's session. The
 * tool and action are resolved by id and the start and end are copied, as in the ToolLocation
 * mapping.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

public class WithdrawToolLocationFactory : EntityFactoryBase<WithdrawToolLocation, WithdrawLocation>
{
	protected override WithdrawToolLocation ConstructEntity(WithdrawLocation dto) => new(base.Session);

	protected override void InternalUpdate(WithdrawToolLocation entity, WithdrawLocation dto, bool isCreation)
	{
		entity.Tool = base.Session.Query.Single<Tool>(dto.ToolId);
		// The action is queried as the general ToolAction type, not a specific withdraw action
		// type.
		entity.Action = base.Session.Query.Single<ToolAction>(dto.ActionId);
		entity.End = dto.End;
		entity.Start = dto.Start;
	}

	public WithdrawToolLocationFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
