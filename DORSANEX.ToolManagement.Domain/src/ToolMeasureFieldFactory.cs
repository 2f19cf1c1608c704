/*
 * Creates and updates single field values of a measurement. Each value is bound to one ToolMeasure
 * and one MeasuringField, both loaded through Session.Query, and every update reassigns both
 * references along with Value.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolMeasureFieldFactory : EntityFactoryBase<ToolMeasureField, Dto.ToolMeasureField>
	{
		protected override ToolMeasureField ConstructEntity(Dto.ToolMeasureField dto)
		{
			return new ToolMeasureField(Session);
		}

		protected override void InternalUpdate(ToolMeasureField entity, Dto.ToolMeasureField dto, bool isCreation)
		{
			entity.ToolMeasure = Session.Query.Single<ToolMeasure>(dto.ToolMeasureId);
			entity.MeasuringField = Session.Query.Single<MeasuringField>(dto.MeasuringFieldId);
			entity.Value = dto.Value;
		}

		public ToolMeasureFieldFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
