/*
 * Projects a MeasuringPreset onto its DTO as an expression tree with only Id and Name, mirroring
 * MeasuringPresetFactory.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class MeasuringPresetMapper : MapperBase<MeasuringPreset, Dto.MeasuringPreset>
	{
		protected override Expression<Func<MeasuringPreset, Dto.MeasuringPreset>> MapExpression => entity => new Dto.MeasuringPreset
		{
			Id = entity.Id,
			Name = entity.Name,
		};
	}
}
