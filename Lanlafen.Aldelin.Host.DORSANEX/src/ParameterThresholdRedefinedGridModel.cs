/*
 * Threshold model with a flag telling whether its value is redefined.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterThresholdRedefinedGridModel : ParameterThresholdBaseModel
  {
    public bool Redefined { get; set; }
  }
}
