/*
 * Holds one redefinition of a parameter: a text value and threshold values tied to the context it
 * applies in.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterRedefinitionBaseModel
  {
    public string TextValue { get; set; }
    public ParameterSetContext Context { get; set; } = new();
    public ParameterThresholdBaseModel[] Thresholds { get; set; } = [];
    
  }
}
