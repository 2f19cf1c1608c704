using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Maps withdrawal records onto stored withdraw actions, loading the tool and locations by key.
/// </summary>
public class ToolWithdrawActionFactory : EntityFactoryBase<ToolWithdrawAction, Dto.ToolWithdrawAction>
{
	protected override ToolWithdrawAction ConstructEntity(Dto.ToolWithdrawAction dto)
	{
		return new(base.Session);
	}

	protected override void InternalUpdate(ToolWithdrawAction entity, Dto.ToolWithdrawAction dto, bool isCreation)
	{
		entity.Reason = ((Dto.ToolAction)dto).Reason;
		entity.Timestamp = ((Dto.ToolAction)dto).Timestamp;
		entity.Tool = base.Session.Query.Single<Tool>(((Dto.ToolAction)dto).ToolId);
		// Without a location id the side stays null; with one, Single must find an existing
		// location.
		entity.From = ((Dto.ToolAction)dto).ToolLocationFromId.HasValue
			? base.Session.Query.Single<ToolLocation>(((Dto.ToolAction)dto).ToolLocationFromId.Value)!
			: null;
		entity.To = ((Dto.ToolAction)dto).ToolLocationToId.HasValue
			? base.Session.Query.Single<ToolLocation>(((Dto.ToolAction)dto).ToolLocationToId.Value)!
			: null;
		entity.UserId = ((Dto.ToolAction)dto).UserId;
	}

	public ToolWithdrawActionFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
