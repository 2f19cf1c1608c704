/*
 * Projects a Tool onto its DTO as an expression tree; ToolType becomes ToolTypeId, and a missing
 * Location becomes a null ToolLocationId.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolMapper : MapperBase<Tool, Dto.Tool>
	{
		protected override Expression<Func<Tool, Dto.Tool>> MapExpression => entity => new Dto.Tool
		{
			Id = entity.Id,
			Name = entity.Name,
			Description = entity.Description,
			ToolTypeId = entity.ToolType.Id,
			ToolLocationId = entity.Location != null ? entity.Location.Id : (long?)null,
		};
	}
}
