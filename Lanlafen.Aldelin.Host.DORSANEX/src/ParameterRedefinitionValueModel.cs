/*
 * One keyed redefinition: a text value, a flag for whether the text is redefined, and the
 * redefined thresholds.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ParameterRedefinitionValueModel
  {
    public required string Key { get; set; }

    public string TextValue { get; set; }

    public bool RedefinedTextValue { get; set; }

    public ParameterThresholdRedefinedGridModel[] Thresholds { get; set; } = [];
  }
}
