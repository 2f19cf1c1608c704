/*
 * Creates and updates ToolEdgeTypesPreset entities by copying the Name and binding the
 * ToolSymbolsPreset given by SymbolPresetId.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeTypesPresetFactory : EntityFactoryBase<ToolEdgeTypesPreset, Dto.ToolEdgeTypesPreset>
	{
		protected override ToolEdgeTypesPreset ConstructEntity(Dto.ToolEdgeTypesPreset dto)
		{
			return new ToolEdgeTypesPreset(Session);
		}

		protected override void InternalUpdate(ToolEdgeTypesPreset entity, Dto.ToolEdgeTypesPreset dto, bool isCreation)
		{
			entity.Name = dto.Name;
			// The symbol preset is looked up again on every update, not only on creation.
			entity.SymbolPreset = Session.Query.Single<ToolSymbolsPreset>(dto.SymbolPresetId);
		}

		public ToolEdgeTypesPresetFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
