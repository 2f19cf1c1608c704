/*
 * Result codes for a control program comparison, with zero as the Undefined default and Valid as
 * success.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public enum ControlProgramCompareResult
{
    Undefined = 0,
    Valid = 1,
    InvalidName = 2,
    InvalidBody = 3,
    NoProgramIsSpecifiedForCurrentOperation = 4,
    NoProgramIsSelectedOnCnc = 5,
    ProgramWasNotDownloaded = 6,
    ErrorDownloadingProgram = 7,
}
