/*
 * Creates and updates links between a MeasuringField and an optional ToolSymbol. InternalUpdate
 * turns the DTO's ids into entities loaded through the Session.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class MeasuringFieldToolSymbolAssociationFactory : EntityFactoryBase<MeasuringFieldToolSymbolAssociation, Dto.MeasuringFieldToolSymbolAssociation>
	{
		protected override MeasuringFieldToolSymbolAssociation ConstructEntity(Dto.MeasuringFieldToolSymbolAssociation dto)
		{
			return new MeasuringFieldToolSymbolAssociation(Session);
		}

		protected override void InternalUpdate(MeasuringFieldToolSymbolAssociation entity, Dto.MeasuringFieldToolSymbolAssociation dto, bool isCreation)
		{
			entity.MeasuringField = Session.Query.Single<MeasuringField>(dto.MeasuringFieldId);
			// A null ToolSymbolId clears the symbol, and the mapper then reports both ToolSymbolId
			// and ToolSymbolsPresetId as null.
			entity.ToolSymbol = dto.ToolSymbolId.HasValue
				? Session.Query.Single<ToolSymbol>(dto.ToolSymbolId.Value)
				: null;
		}

		public MeasuringFieldToolSymbolAssociationFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
