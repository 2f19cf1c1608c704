/*
 * Creates and updates ToolEdgeParameter entities by copying the name and loading two references by
 * id through Session.Query: the symbol and the owning ToolEdgeParametersPreset.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolEdgeParameterFactory : EntityFactoryBase<ToolEdgeParameter, Dto.ToolEdgeParameter>
	{
		protected override ToolEdgeParameter ConstructEntity(Dto.ToolEdgeParameter dto)
		{
			return new ToolEdgeParameter(Session);
		}

		protected override void InternalUpdate(ToolEdgeParameter entity, Dto.ToolEdgeParameter dto, bool isCreation)
		{
			entity.Name = dto.Name;
			entity.Symbol = Session.Query.Single<ToolSymbol>(dto.SymbolId);
			// Owner is reassigned on every update, so an update can move a parameter to another
			// preset.
			entity.Owner = Session.Query.Single<ToolEdgeParametersPreset>(dto.ToolEdgeParametersPresetId);
		}

		public ToolEdgeParameterFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
