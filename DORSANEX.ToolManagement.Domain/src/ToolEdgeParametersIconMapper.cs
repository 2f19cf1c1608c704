/*
 * Projects an icon entity back onto its two reference ids, ToolEdgeParametersPresetId and
 * FileStorageId; the file data itself stays in FileStorage.
 */
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq.Expressions;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeParametersIconMapper : MapperBase<ToolEdgeParametersIcon, Dto.ToolEdgeParametersIcon>
	{
		protected override Expression<Func<ToolEdgeParametersIcon, Dto.ToolEdgeParametersIcon>> MapExpression => entity => new Dto.ToolEdgeParametersIcon
		{
			Id = entity.Id,
			ToolEdgeParametersPresetId = entity.Owner.Id,
			FileStorageId = entity.FileStorage.Id,
		};
	}
}
