/*
 * Builds and updates DowntimeAutoclassificationSettings entities from any input that carries an id
 * and the settings fields. Build creates the entity for the input's OwnerId, fills it through
 * InternalUpdate, and then links it to the structural unit with that id. InternalUpdate copies the
 * eleven setting values one to one and never reads isCreation, so creating and updating write
 * exactly the same fields.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class AutoclassificationDowntimeSettingsFactory<TDto> : EntityFactoryBase<DowntimeAutoclassificationSettings, TDto>
  where TDto : IIdContainer, IAutoclassificationDowntimeSettingsInputModel
{
  public AutoclassificationDowntimeSettingsFactory(IDatabaseContext databaseContext) : base(databaseContext) { }

  public override DowntimeAutoclassificationSettings Build(TDto dto)
  {
    var entity = new DowntimeAutoclassificationSettings(dto.OwnerId);
    // The values are copied before the owner link is set; the true passed here has no effect on
    // what InternalUpdate writes.
    InternalUpdate(entity, dto, true);
    // The structural unit is loaded by the same OwnerId that the entity was constructed with, and
    // it then points at the new settings.
    var structuralUnit = Session.Query.Single<IStructuralUnit>(dto.OwnerId);
    structuralUnit.DowntimeAutoclassificationSettings = entity;
    return entity;
  }

  protected override void InternalUpdate(DowntimeAutoclassificationSettings entity, TDto dto, bool isCreation)
  {
    entity.AutoclassifyShortDowntimes = dto.AutoclassifyShortDowntimes;
    entity.ShortDowntimeDuration = dto.ShortDowntimeDuration;
    entity.AutoclassifyShortAdjustments = dto.AutoclassifyShortAdjustments;
    entity.ShortAdjustmentDuration = dto.ShortAdjustmentDuration;
    entity.AutoclassifyShortEmergencyStops = dto.AutoclassifyShortEmergencyStops;
    entity.ShortEmergencyStopDuration = dto.ShortEmergencyStopDuration;
    entity.IgnoreShortDowntimesInOperator = dto.IgnoreShortDowntimesInOperator;
    entity.ShortDowntimeDurationInOperator = dto.ShortDowntimeDurationInOperator;
    entity.AutoclassifyPlannedDowntimes = dto.AutoclassifyPlannedDowntimes;
    entity.UseDowntimeClassificationForEmergencyStop = dto.UseDowntimeClassificationForEmergencyStop;
    entity.UseDowntimeClassificationForAdjustment = dto.UseDowntimeClassificationForAdjustment;
  }
}
