/*
 * Identifies a control program version by ids and version text, together with its work centers.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramUseCase
{
    public long ControlProgramId { get; set; }

    public long ControlProgramVersionId { get; set; }

    public string ControlProgramVersion { get; set; }

    public ControlProgramWorkcenterDto[] WorkCenters { get; set; }

}
