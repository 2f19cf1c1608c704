using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Maps a tool move action. From and to locations are optional, so either side may map to null.
/// </summary>
public class ToolMoveActionMapper : MapperBase<ToolMoveAction, Dto.ToolMoveAction>
{
	protected override Expression<Func<ToolMoveAction, Dto.ToolMoveAction>> MapExpression => entity => new Dto.ToolMoveAction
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
