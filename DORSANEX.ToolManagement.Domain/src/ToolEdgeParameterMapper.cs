/*
 * Projects a ToolEdgeParameter onto its DTO as an expression tree, reducing Symbol and Owner to
 * SymbolId and ToolEdgeParametersPresetId.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeParameterMapper : MapperBase<ToolEdgeParameter, Dto.ToolEdgeParameter>
	{
		protected override Expression<Func<ToolEdgeParameter, Dto.ToolEdgeParameter>> MapExpression => entity => new Dto.ToolEdgeParameter
		{
			Id = entity.Id,
			Name = entity.Name,
			SymbolId = entity.Symbol.Id,
			ToolEdgeParametersPresetId = entity.Owner.Id,
		};
	}
}
