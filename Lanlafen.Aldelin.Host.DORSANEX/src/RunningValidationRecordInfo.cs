/*
 * Immutable record of a running validation's ids and its optional program links.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public record RunningValidationRecordInfo(
    long Id,
    long ThresholdDescriptorId,
    long? ProgramRecordId,
    long? SubprogramRecordId,
    long? ControlProgramVersionId,
    long? SubprogramId);
