/*
 * Exposes language and locale choices: the current display language and the configured date-time
 * locale, the cultures the localization manager supports, and the full set of specific .NET
 * cultures for lookup or grid display. The .NET list is rebuilt from CultureInfo on each call,
 * deduplicated by locale id and sorted by name. Both the single-locale lookup and the grid path
 * draw from that list.
 */
using DORSANEX.Core.Grid;
using DORSANEX.Core.Localization;
using System.Globalization;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class LocalizationSettingsService : ILocalizationSettingsService
{
    private readonly DorsanexSettings settings;

    public Preferences GetPreferences()
    {
        var locale = LocalizationManager.CurrentCulture;
        var preferences = new Preferences
        {
            DisplayLanguage = new LocaleInfo(locale),
            DateTimeLocale = settings.SystemSettings.DateTimeLocale.Value
        };

        return preferences;
    }

    public LocaleInfo[] GetSupportedLanguages()
    {
        var result = LocalizationManager.SupportedCultures.Select(culture =>
        {
            return new LocaleInfo(culture);
        }).ToArray();
        return result;
    }

    public LocaleInfo GetDotNetLocale(string localeId)
    {
        // Returns the default value when no culture has a matching locale id; matching is exact,
        // case-sensitive string equality.
        var result = GetDotNetSupportedLocales().FirstOrDefault(item => item.Locale == localeId);
        return result;
    }

    public GridRequestResult<LocaleInfo> GetDotNetSupportedLocalesGrid(GridRequestOptions gridOptions)
    {
        var locales = GetDotNetSupportedLocales().AsQueryable();
        var dataSource = GridRequestProcessor.ToGridRequestResult(locales, gridOptions);

        return dataSource;
    }

    private LocaleInfo[] GetDotNetSupportedLocales()
    {
        var locales = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
        var result = locales
            .Select(culture =>
            {
                return new LocaleInfo(culture);
            })
            .GroupBy(localeInfo => localeInfo.Locale)
            .Select(group => group.First())
            .OrderBy(localeInfo => localeInfo.Name)
            .ToArray();
        return result;
    }

    public LocalizationSettingsService(DorsanexSettings settings)
    {
        this.settings = settings;
    }
}
