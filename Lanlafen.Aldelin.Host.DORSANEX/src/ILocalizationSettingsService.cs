using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Localization management service
  /// </summary>
  public interface ILocalizationSettingsService
  {
    /// <summary>
    /// Gets preferences.
    /// </summary>
    public Preferences GetPreferences();

    /// <summary>
    /// Gets langauges supported by the system
    /// </summary>
    public LocaleInfo[] GetSupportedLanguages();

    /// <summary>
    /// Gets locale info for given locale id from .NET
    /// </summary>
    /// <param name="localeId">Locale id (like 'en-US').</param>
    public LocaleInfo GetDotNetLocale(string localeId);

    /// <summary>
    /// Gets grid with all supported .Net locales
    /// </summary>
    /// <param name="gridOptions"></param>
    /// <returns></returns>
    public GridRequestResult<LocaleInfo> GetDotNetSupportedLocalesGrid(GridRequestOptions gridOptions);
  }
}
