/*
 * Projects a ToolEdgeParametersPreset onto its DTO as an expression tree; the icon becomes a
 * nullable IconId and the owner becomes ToolEdgeTypesPresetId.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeParametersPresetMapper : MapperBase<ToolEdgeParametersPreset, Dto.ToolEdgeParametersPreset>
	{
		protected override Expression<Func<ToolEdgeParametersPreset, Dto.ToolEdgeParametersPreset>> MapExpression => entity => new Dto.ToolEdgeParametersPreset
		{
			Id = entity.Id,
			EdgeType = entity.EdgeType,
			EdgeName = entity.EdgeName,
			IconId = entity.Icon == null ? (long?)null : entity.Icon.Id,
			ToolEdgeTypesPresetId = entity.Owner.Id,
		};
	}
}
