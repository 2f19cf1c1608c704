using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Maps withdraw location records onto stored withdraw locations; the record is read as its base
/// ToolLocation type.
/// </summary>
public class WithdrawToolLocationFactory : EntityFactoryBase<WithdrawToolLocation, WithdrawLocation>
{
	protected override WithdrawToolLocation ConstructEntity(WithdrawLocation dto) => new(base.Session);

	protected override void InternalUpdate(WithdrawToolLocation entity, WithdrawLocation dto, bool isCreation)
	{
		// Tool and action are loaded by key and must already exist in this session.
		entity.Tool = base.Session.Query.Single<Tool>(((Dto.ToolLocation)dto).ToolId);
		entity.Action = base.Session.Query.Single<ToolAction>(((Dto.ToolLocation)dto).ActionId);
		entity.End = ((Dto.ToolLocation)dto).End;
		entity.Start = ((Dto.ToolLocation)dto).Start;
	}

	public WithdrawToolLocationFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
