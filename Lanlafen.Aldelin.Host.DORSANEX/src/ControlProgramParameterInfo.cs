/*
 * Bundles one parameter with the ids of its linked indicators and its redefinitions; both arrays
 * start empty rather than null.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;
public class ControlProgramParameterInfo
{
    public long[] LinkedIndicators { get; set; } = Array.Empty<long>();
    public ControlProgramParameterDto Parameter { get; set; }
    public ControlProgramParameterRedefinitionViewModel[] Redefinitions { get; set; } = Array.Empty<ControlProgramParameterRedefinitionViewModel>();
}
