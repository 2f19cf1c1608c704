/*
 * Projects a ToolMeasure onto its DTO as an expression tree and adds MeasuringPresetName next to
 * MeasuringPresetId; the factory reads back only the id.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolMeasureMapper : MapperBase<ToolMeasure, Dto.ToolMeasure>
	{
		protected override Expression<Func<ToolMeasure, Dto.ToolMeasure>> MapExpression => entity => new Dto.ToolMeasure
		{
			Id = entity.Id,
			Timestamp = entity.Timestamp,
			UserId = entity.UserId,
			ToolId = entity.Tool.Id,
			MeasuringPresetId = entity.MeasuringPreset.Id,
			MeasuringPresetName = entity.MeasuringPreset.Name,
		};
	}
}
