/*
 * Pairs a control-program entity with a version of it for one grid row.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramGridRootEntity
{
    public ReferenceBookOfControlPrograms ControlProgram { get; set; }
    public VersionOfControlProgram ControlProgramVersion { get; set; }
}
