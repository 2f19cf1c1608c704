/*
 * Creates and updates ToolEdgeParametersPreset entities. Edge type and name are copied, and the
 * optional icon and the owning ToolEdgeTypesPreset are loaded by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeParametersPresetFactory : EntityFactoryBase<ToolEdgeParametersPreset, Dto.ToolEdgeParametersPreset>
	{
		protected override ToolEdgeParametersPreset ConstructEntity(Dto.ToolEdgeParametersPreset dto)
		{
			return new ToolEdgeParametersPreset(Session);
		}

		protected override void InternalUpdate(ToolEdgeParametersPreset entity, Dto.ToolEdgeParametersPreset dto, bool isCreation)
		{
			entity.EdgeType = dto.EdgeType;
			entity.EdgeName = dto.EdgeName;
			// A null IconId removes only the reference, not the icon entity itself; any other
			// value, such as 12, loads ToolEdgeParametersIcon 12.
			entity.Icon = dto.IconId == null ? null : Session.Query.Single<ToolEdgeParametersIcon>(dto.IconId.Value);
			entity.Owner = Session.Query.Single<ToolEdgeTypesPreset>(dto.ToolEdgeTypesPresetId);
		}

		public ToolEdgeParametersPresetFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
