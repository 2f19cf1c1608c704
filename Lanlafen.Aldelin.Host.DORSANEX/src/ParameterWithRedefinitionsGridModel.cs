
/*
 * Grid row for a parameter, flagging a redefined text value, a work-center redefinition and
 * redefined thresholds.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterWithRedefinitionsGridModel : ParameterBaseModel
  {
    public bool RedefinedTextValue { get; set; }
    public bool RedefinedOnWorkCenter { get; set; }
    public ParameterThresholdRedefinedGridModel[] Thresholds { get; set; } = [];
  }
}
