/*
 * Projects an EquipmentToolData entity onto its DTO as an expression tree rather than a delegate,
 * with the preset reference reduced to its id.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class EquipmentToolDataMapper : MapperBase<EquipmentToolData, Dto.EquipmentToolData>
	{
		protected override Expression<Func<EquipmentToolData, Dto.EquipmentToolData>> MapExpression => entity => new Dto.EquipmentToolData
		{
			Id = entity.Id,
			EquipmentId = entity.EquipmentId,
			ToolEdgeTypesPresetId = entity.ToolEdgeTypesPreset != null ? entity.ToolEdgeTypesPreset.Id : (long?)null,
			ToolIdStrategy = entity.ToolIdStrategy,
			ToolIdPrefix = entity.ToolIdPrefix,
		};
	}
}
