/*
 * Projects a ToolSymbol onto its DTO as an expression tree, mirroring ToolSymbolFactory and
 * reducing Preset to PresetId.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolSymbolMapper : MapperBase<ToolSymbol, Dto.ToolSymbol>
	{
		protected override Expression<Func<ToolSymbol, Dto.ToolSymbol>> MapExpression => entity => new Dto.ToolSymbol
		{
			Id = entity.Id,
			Symbol = entity.Symbol,
			SystemName = entity.SystemName,
			Type = entity.Type,
			PresetId = entity.Preset.Id,
		};
	}
}
