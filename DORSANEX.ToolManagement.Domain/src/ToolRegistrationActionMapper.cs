using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Maps a tool registration action. From and to locations are optional, so either side may map to null.
/// </summary>
public class ToolRegistrationActionMapper : MapperBase<ToolRegistrationAction, Dto.ToolRegistrationAction>
{
	protected override Expression<Func<ToolRegistrationAction, Dto.ToolRegistrationAction>> MapExpression => entity => new Dto.ToolRegistrationAction
	{
		Id = entity.Id,
		Reason = entity.Reason,
		Timestamp = entity.Timestamp,
		ToolId = entity.Tool.Id,
		ToolLocationFromId = entity.From != null ? entity.From.Id : null,
		ToolLocationToId = entity.To != null ? entity.To.Id : null,
		UserId = entity.UserId
	};
}
