/*
 * Projects a MeasuringField onto its DTO as an expression tree, reducing the MeasuringPreset
 * reference to its Id without a null test.
 */
using DORSANEX.Core.DO.Repository;
using System;
using DORSANEX.ToolManagement.Dto;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class MeasuringFieldMapper : MapperBase<MeasuringField, Dto.MeasuringField>
	{
		protected override Expression<Func<MeasuringField, Dto.MeasuringField>> MapExpression => entity => new Dto.MeasuringField
		{
			Id = entity.Id,
			MeasuringPresetId = entity.MeasuringPreset.Id,
			Name = entity.Name,
		};
	}
}
