/*
 * Builds IndicatorValidationRecord entities from journal DTOs and fills them in. On creation it
 * copies the scalar fields and resolves each optional id to an entity loaded through the session.
 * Every call, creation or not, then copies the end date.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class IndicatorValidationRecordJournalFactory : EntityFactoryBase<IndicatorValidationRecord, IndicatorValidationRecordJournalBaseModel>
{
    protected override IndicatorValidationRecord ConstructEntity(IndicatorValidationRecordJournalBaseModel dto)
    {
        return new IndicatorValidationRecord();
    }
    /// <summary>
    /// Loads the entity of type T with this id via SingleOrDefault and reports whether one was
    /// found; on false, value is null.
    /// </summary>
    bool TryGet<T>(long id, out T value) where T : Lanlafen.Orm.Entity
    {
        value = Session.Query.SingleOrDefault<T>(id);

        return value is null ? false : true;
    }
    protected override void InternalUpdate(IndicatorValidationRecord entity, IndicatorValidationRecordJournalBaseModel dto, bool isCreation)
    {
        // Identifying fields and links are set only on creation, so later DTO changes to them are
        // ignored.
        if (isCreation)
        {
            entity.DriverIdentifier = dto.DriverIdentifier;
            entity.Channel = dto.Channel;
            entity.StartDate = dto.StartDate;
            entity.ThresholdValue = dto.ThresholdValue;

            // A null id or an id with no matching row leaves the reference unset instead of
            // failing; e.g. ProgramRecordId 5 with no record 5 leaves ProgramRecord untouched.
            if (dto.ProgramRecordId.HasValue && TryGet<ProcessingProgramRecord>(dto.ProgramRecordId.Value, out var programRecord))
            {
                entity.ProgramRecord = programRecord;
            }
            if (dto.SubprogramRecordId.HasValue && TryGet<SubProgramRecord>(dto.SubprogramRecordId.Value, out var subProgramRecord))
            {
                entity.SubprogramRecord = subProgramRecord;
            }
            if (dto.ControlProgramVersionId.HasValue && TryGet<VersionOfControlProgram>(dto.ControlProgramVersionId.Value, out var controlProgram))
            {
                entity.ControlProgramVersion = controlProgram;
            }
            if (dto.SubprogramId.HasValue && TryGet<ReferenceBookOfSubprograms>(dto.SubprogramId.Value, out var subProgram))
            {
                entity.Subprogram = subProgram;
            }
            if (dto.IndicatorId.HasValue && TryGet<Indicator>(dto.IndicatorId.Value, out var indicator))
            {
                entity.Indicator = indicator;
            }
            if (dto.ThresholdDescriptorId.HasValue && TryGet<ThresholdDescriptor>(dto.ThresholdDescriptorId.Value, out var descriptor))
            {
                entity.ThresholdDescriptor = descriptor;
            }
            if (dto.ParameterId.HasValue && TryGet<ControlProgramParameter>(dto.ParameterId.Value, out var parameter))
            {
                entity.Parameter = parameter;
            }
        }

        // EndDate is the only field an update changes, and creation sets it too.
        entity.EndDate = dto.EndDate;
    }
    public IndicatorValidationRecordJournalFactory(IDatabaseContext databaseContext) : base(databaseContext) { }
}
