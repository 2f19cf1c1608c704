/*
 * Settings shared by all drivers, with a factory whose defaults are a read period multiplier of
 * 1.0, screenshots allowed and language "en".
 */
namespace Lanlafen.DORSANEX.Contracts;

public class CommonDriverConfigurationInfo
{
  public double ReadPeriodMultiplier { get; set; }
  public bool AllowScreenshot { get; set; }

  public string Language { get; set; }

  public static CommonDriverConfigurationInfo CreateDefault()
  {
    return new CommonDriverConfigurationInfo() {
      ReadPeriodMultiplier = 1.0,
      AllowScreenshot = true,
      Language = "en"
    };
  }
}
