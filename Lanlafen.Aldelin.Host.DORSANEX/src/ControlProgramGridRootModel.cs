/*
 * Mapped counterpart of the grid root entity: a program row plus a version row.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramGridRootModel
{
  public ControlProgramGridModel ControlProgram { get; set; }
  public ControlProgramVersionGridModel ControlProgramVersion { get; set; }
}
