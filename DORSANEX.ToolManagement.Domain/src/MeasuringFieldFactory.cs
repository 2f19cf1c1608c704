/*
 * Creates and updates MeasuringField entities by copying the name and resolving MeasuringPresetId
 * to a MeasuringPreset loaded through Session.Query.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class MeasuringFieldFactory : EntityFactoryBase<MeasuringField, Dto.MeasuringField>
	{
		protected override MeasuringField ConstructEntity(Dto.MeasuringField dto)
		{
			return new MeasuringField(Session);
		}

		protected override void InternalUpdate(MeasuringField entity, Dto.MeasuringField dto, bool isCreation)
		{
			entity.Name = dto.Name;
			// There is no null branch here, unlike the optional references elsewhere, so every
			// update reloads the preset by id.
			entity.MeasuringPreset = Session.Query.Single<MeasuringPreset>(dto.MeasuringPresetId);
		}

		public MeasuringFieldFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
