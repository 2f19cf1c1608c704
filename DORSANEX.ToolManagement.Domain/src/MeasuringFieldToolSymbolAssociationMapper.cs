/*
 * Projects an association onto its DTO and adds ToolSymbolsPresetId, which is read from the
 * symbol's Preset; the factory never reads that field back.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class MeasuringFieldToolSymbolAssociationMapper : MapperBase<MeasuringFieldToolSymbolAssociation, Dto.MeasuringFieldToolSymbolAssociation>
	{
		protected override Expression<Func<MeasuringFieldToolSymbolAssociation, Dto.MeasuringFieldToolSymbolAssociation>> MapExpression => entity => new Dto.MeasuringFieldToolSymbolAssociation
		{
			Id = entity.Id,
			MeasuringFieldId = entity.MeasuringField.Id,
			ToolSymbolsPresetId = entity.ToolSymbol != null ? entity.ToolSymbol.Preset.Id : (long?)null,
			ToolSymbolId = entity.ToolSymbol != null ? entity.ToolSymbol.Id : (long?)null,
		};
	}
}
