/*
 * Immutable positional record of ids: Id and ThresholdDescriptorId always have a value, while the
 * other four may be null.
 */
namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public record RunningValidationRecordInfo(
    long Id,
    long ThresholdDescriptorId,
    long? ProgramRecordId,
    long? SubprogramRecordId,
    long? ControlProgramVersionId,
    long? SubprogramId);
