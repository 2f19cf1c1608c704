/*
 * Work center group item extended with an optional control program's key, name and version.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class TechnologyControlProgramOperationModel : WorkCenterGroupItemModel
{
    public long? ProgramKey { get; set; }
    public string ProgramName { get; set; }
    public int? VersionNumber { get; set; }
}
