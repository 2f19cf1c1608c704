/*
 * Lists of ids used to filter parameter redefinitions by control program, version, subprogram and
 * work center.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterRedefinitionFilterOptions
  {
    public long[] ControlProgramIds { get; set; }
    public long[] ControlProgramVersionIds { get; set; }
    public long[] SubprogramIds { get; set; }
    public long[] WorkCenterIds { get; set; }
  }
}
