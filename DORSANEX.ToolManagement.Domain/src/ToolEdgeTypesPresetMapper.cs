/*
 * Projects a ToolEdgeTypesPreset onto its DTO as an expression tree, turning the SymbolPreset
 * reference into SymbolPresetId without a null test.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeTypesPresetMapper : MapperBase<ToolEdgeTypesPreset, Dto.ToolEdgeTypesPreset>
	{
		protected override Expression<Func<ToolEdgeTypesPreset, Dto.ToolEdgeTypesPreset>> MapExpression => entity => new Dto.ToolEdgeTypesPreset
		{
			Id = entity.Id,
			Name = entity.Name,
			SymbolPresetId = entity.SymbolPreset.Id,
		};
	}
}
