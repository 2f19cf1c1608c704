/*
 * Creates MeasuringPreset entities in the factory's Session and copies only the Name from the DTO,
 * both on creation and on update; the entity is constructed without reading the DTO.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
	public class MeasuringPresetFactory : EntityFactoryBase<MeasuringPreset, Dto.MeasuringPreset>
	{
		protected override MeasuringPreset ConstructEntity(Dto.MeasuringPreset dto)
		{
			return new MeasuringPreset(Session);
		}

		protected override void InternalUpdate(MeasuringPreset entity, Dto.MeasuringPreset dto, bool isCreation)
		{
			entity.Name = dto.Name;
		}

		public MeasuringPresetFactory(IDatabaseContext databaseContext) : base(databaseContext)
		{
		}
	}
}
