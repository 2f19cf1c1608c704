/*
 * Reports a driver's current, default and supported languages.
 */
namespace Lanlafen.DORSANEX.Contracts;

public class DriverLocalizationInfo
{

  public string CurrentLanguage { get; set; }

  public string[] SupportedLanguages { get; set; }

  public string DefaultLanguage { get; set; }
}
