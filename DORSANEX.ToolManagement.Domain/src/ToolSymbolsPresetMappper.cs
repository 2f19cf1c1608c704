/*
 * Projects a ToolSymbolsPreset onto its DTO with Id and Name, as an expression tree rather than a
 * compiled delegate.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolSymbolsPresetMappper : MapperBase<ToolSymbolsPreset, Dto.ToolSymbolsPreset>
	{
		protected override Expression<Func<ToolSymbolsPreset, Dto.ToolSymbolsPreset>> MapExpression => entity => new Dto.ToolSymbolsPreset
		{
			Id = entity.Id,
			Name = entity.Name,
		};
	}
}
