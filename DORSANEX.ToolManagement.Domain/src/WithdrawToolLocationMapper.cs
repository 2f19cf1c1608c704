using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain;

/// <summary>
/// Maps a withdraw location; it carries only the common location fields.
/// </summary>
public class WithdrawToolLocationMapper : MapperBase<WithdrawToolLocation, WithdrawLocation>
{
	protected override Expression<Func<WithdrawToolLocation, WithdrawLocation>> MapExpression => entity => new WithdrawLocation
	{
		Id = entity.Id,
		ToolId = entity.Tool.Id,
		ActionId = entity.Action.Id,
		End = entity.End,
		Start = entity.Start
	};
}
