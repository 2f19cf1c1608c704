/*
 * Program version, subprogram and run record ids that scope thresholds and journal records.
 */
namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

public record ProgramContext(long ControlProgramVersionId, long? SubprogramId, long? ProgramRecordId, long? SubprogramRecordId);
