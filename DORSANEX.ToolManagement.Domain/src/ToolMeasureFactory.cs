/*
 * Creates and updates ToolMeasure records. Timestamp and UserId are copied from the DTO as given,
 * and the measured Tool and its MeasuringPreset are loaded by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class ToolMeasureFactory : EntityFactoryBase<ToolMeasure, Dto.ToolMeasure>
	{
		protected override ToolMeasure ConstructEntity(Dto.ToolMeasure dto)
		{
			return new ToolMeasure(Session);
		}

		protected override void InternalUpdate(ToolMeasure entity, Dto.ToolMeasure dto, bool isCreation)
		{
			// The caller supplies the timestamp; none is generated here.
			entity.Timestamp = dto.Timestamp;
			entity.UserId = dto.UserId;
			entity.Tool = Session.Query.Single<Tool>(dto.ToolId);
			entity.MeasuringPreset = Session.Query.Single<MeasuringPreset>(dto.MeasuringPresetId);
		}

		public ToolMeasureFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
