/*
 * Identifies the control program version, subprogram and run records that a validated value falls
 * under.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public record ProgramContext(
    long ControlProgramVersionId,
    long? SubprogramId,
    long? ProgramRecordId,
    long? SubprogramRecordId);
