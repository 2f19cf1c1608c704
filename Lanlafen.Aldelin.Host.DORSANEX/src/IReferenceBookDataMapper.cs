/*
 * Builds control program data either from a download record or from a control program version.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IReferenceBookDataMapper
{
    ControlProgramData Map(DownloadProgramRecord record);
    ControlProgramData Map(VersionOfControlProgram versionOfControlProgram);
}
