/*
 * Projects a ToolGeneratedId onto its DTO as an expression tree and adds the tool's and the
 * generator's names next to their ids, so the DTO carries display names along with them.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolGeneratedIdMapper : MapperBase<ToolGeneratedId, Dto.ToolGeneratedId>
	{
		protected override Expression<Func<ToolGeneratedId, Dto.ToolGeneratedId>> MapExpression => entity => new Dto.ToolGeneratedId
		{
			Id = entity.Id,
			ToolId = entity.Tool.Id,
			ToolName = entity.Tool.Name,
			ToolIdGeneratorId = entity.Generator.Id,
			ToolIdGeneratorName = entity.Generator.Name,
			Value = entity.Value,
			IsDefault = entity.IsDefault,
		};
	}
}
