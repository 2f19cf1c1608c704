/*
 * Flat redefinition row that joins the parameter and link ids with a single work center's Min and
 * Max.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramParameterRedefinitionViewModel
{
    public long ParameterId { get; set; }
    public long? ControlProgramVersionLinkId { get; set; }
    public long? SubprogramLinkId { get; set; }
    public long? WorkCenterId { get; set; }
    public double? Max { get; set; }
    public double? Min { get; set; }
}
