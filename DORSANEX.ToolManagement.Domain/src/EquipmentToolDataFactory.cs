/*
 * Builds and updates EquipmentToolData entities from their DTO inside the factory's Session.
 * ConstructEntity returns a blank entity, and InternalUpdate copies the DTO's values onto it.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;
using System;
using System.Linq;

namespace DORSANEX.ToolManagement.Domain
{
	public class EquipmentToolDataFactory : EntityFactoryBase<EquipmentToolData, Dto.EquipmentToolData>
	{
		protected override EquipmentToolData ConstructEntity(Dto.EquipmentToolData dto)
		{
			return new EquipmentToolData(Session);
		}

		protected override void InternalUpdate(EquipmentToolData entity, Dto.EquipmentToolData dto, bool isCreation)
		{
			entity.EquipmentId = dto.EquipmentId;
			// A null ToolEdgeTypesPresetId clears the preset reference; any other value is loaded
			// by id, so id 7 becomes the ToolEdgeTypesPreset with key 7.
			entity.ToolEdgeTypesPreset = dto.ToolEdgeTypesPresetId.HasValue
				? Session.Query.Single<ToolEdgeTypesPreset>(dto.ToolEdgeTypesPresetId.Value)
				: null;

			entity.ToolIdStrategy = dto.ToolIdStrategy;
			entity.ToolIdPrefix = dto.ToolIdPrefix;
		}

		public EquipmentToolDataFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
