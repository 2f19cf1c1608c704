using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Maps registration records onto stored registration actions, loading the tool and locations by
/// key in the current session.
/// </summary>
public class ToolRegistrationActionFactory : EntityFactoryBase<ToolRegistrationAction, Dto.ToolRegistrationAction>
{
	protected override ToolRegistrationAction ConstructEntity(Dto.ToolRegistrationAction dto)
	{
		return new(base.Session);
	}

	protected override void InternalUpdate(ToolRegistrationAction entity, Dto.ToolRegistrationAction dto, bool isCreation)
	{
		// Shared action fields are read through the base ToolAction record type.
		entity.Reason = ((Dto.ToolAction)dto).Reason;
		entity.Timestamp = ((Dto.ToolAction)dto).Timestamp;
		entity.Tool = base.Session.Query.Single<Tool>(((Dto.ToolAction)dto).ToolId);
		// A registration may lack a source location: without an id, From stays null and no lookup
		// runs.
		entity.From = ((Dto.ToolAction)dto).ToolLocationFromId.HasValue
			? base.Session.Query.Single<ToolLocation>(((Dto.ToolAction)dto).ToolLocationFromId.Value)
			: null;
		entity.To = ((Dto.ToolAction)dto).ToolLocationToId.HasValue
			? base.Session.Query.Single<ToolLocation>(((Dto.ToolAction)dto).ToolLocationToId.Value)
			: null;
		entity.UserId = ((Dto.ToolAction)dto).UserId;
	}

	public ToolRegistrationActionFactory(IDatabaseContext databaseContext)
		: base(databaseContext)
	{
	}
}
