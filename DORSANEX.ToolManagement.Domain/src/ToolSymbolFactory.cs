/*
 * Creates and updates ToolSymbol entities by copying Symbol, SystemName and Type from the DTO and
 * binding the owning ToolSymbolsPreset loaded by PresetId.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolSymbolFactory : EntityFactoryBase<ToolSymbol, Dto.ToolSymbol>
	{
		protected override ToolSymbol ConstructEntity(Dto.ToolSymbol dto)
		{
			return new ToolSymbol(Session);
		}

		protected override void InternalUpdate(ToolSymbol entity, Dto.ToolSymbol dto, bool isCreation)
		{
			entity.Symbol = dto.Symbol;
			entity.SystemName = dto.SystemName;
			entity.Type = dto.Type;
			// The preset is reassigned on every update, so changing PresetId moves the symbol.
			entity.Preset = Session.Query.Single<ToolSymbolsPreset>(dto.PresetId);
		}

		public ToolSymbolFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
