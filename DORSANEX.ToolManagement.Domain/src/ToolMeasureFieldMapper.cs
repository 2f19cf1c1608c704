/*
 * Projects a ToolMeasureField onto its DTO as an expression tree, reducing its ToolMeasure and
 * MeasuringField to ids and passing Value through.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolMeasureFieldMapper : MapperBase<ToolMeasureField, Dto.ToolMeasureField>
	{
		protected override Expression<Func<ToolMeasureField, Dto.ToolMeasureField>> MapExpression => entity => new Dto.ToolMeasureField
		{
			Id = entity.Id,
			ToolMeasureId = entity.ToolMeasure.Id,
			MeasuringFieldId = entity.MeasuringField.Id,
			Value = entity.Value,
		};
	}
}
