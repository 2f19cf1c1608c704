/*
 * Creates ToolSymbolsPreset entities in the factory's Session and copies only Name from the DTO,
 * both on creation and on update; ConstructEntity does not read the DTO.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolSymbolsPresetFactory : EntityFactoryBase<ToolSymbolsPreset, Dto.ToolSymbolsPreset>
	{
		protected override ToolSymbolsPreset ConstructEntity(Dto.ToolSymbolsPreset dto)
		{
			return new ToolSymbolsPreset(Session);
		}

		protected override void InternalUpdate(ToolSymbolsPreset entity, Dto.ToolSymbolsPreset dto, bool isCreation)
		{
			entity.Name = dto.Name;
		}

		public ToolSymbolsPresetFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
