/*
 * Input for redefining one parameter's bounds: the parameter id, optional control-program version
 * and subprogram link ids, and one Min/Max item per work center.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramParameterRedefinitionInputModel
{
    public long ParameterId { get; set; }
    public long? ControlProgramVersionLinkId { get; set; }
    public long? SubprogramLinkId { get; set; }
    public ControlProgramParameterRedefinitionItem[] Items { get; set; }
}

public class ControlProgramParameterRedefinitionItem
{
    public long? WorkCenterId { get; set; }
    public double? Max { get; set; }
    public double? Min { get; set; }
}
