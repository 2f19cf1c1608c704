/*
 * Decides which culture applies: the innermost LocalizationScope's culture, otherwise a system
 * culture chosen once from the thread's UI culture among the supported ones. Only ru-RU and en-US
 * are supported, with en-US as default. Lookups by tag or by HTTP Accept-Language fall back to the
 * system culture when nothing matches.
 */
using System.Globalization;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Http;

namespace DORSANEX.Core.Localization;

public class LocalizationManager
{
    public static IEnumerable<string> SupportedLanguages => SupportedCultures.Select(c => c.IetfLanguageTag);
    
    private static string systemLocaleLanguageTag;
    public static string SystemLocaleLanguageTag
    {
        get
        {
            // Computed lazily and kept; setting a null or blank value makes the next read
            // recompute it.
            if (string.IsNullOrWhiteSpace(systemLocaleLanguageTag))
            {
                var currentUICultureTag = CultureInfo.CurrentUICulture.IetfLanguageTag;
                systemLocaleLanguageTag = SupportedLanguages.Contains(currentUICultureTag)
                    ? currentUICultureTag
                    : DefaultCulture.IetfLanguageTag;
            }
            return systemLocaleLanguageTag;
        }
        set => systemLocaleLanguageTag = value;
    }
    public static CultureInfo SystemCulture => CultureInfo.GetCultureInfo(SystemLocaleLanguageTag);

    public static CultureInfo CurrentCulture => LocalizationScope.Current?.Context?.Culture ?? SystemCulture;

    public static CultureInfo GetCultureInfo(string tag)
    {
        if (string.IsNullOrEmpty(tag))
            return SystemCulture;
        // The match is on the full tag, so ru-RU is accepted but ru falls back to the system
        // culture.
        if (!SupportedLanguages.Contains(tag))
            return SystemCulture;
        return CultureInfo.GetCultureInfo(tag);
    }

    public static CultureInfo GetCultureInfo(HttpContext httpContext)
    {
        if (httpContext == null)
            return SystemCulture;
        var acceptLanguage = httpContext.Request.Headers.AcceptLanguage.ToString();
        try
        {
            List<StringWithQualityHeaderValue> languageHeaders = acceptLanguage
                .Split(',')
                .Select(StringWithQualityHeaderValue.Parse)
                .OrderByDescending(s => s.Quality ?? 1)
                .ToList();
            foreach (var language in languageHeaders)
            {
                // Only the primary subtag is compared, e.g. "de-DE;q=0.9, en;q=0.8" skips de and
                // returns en-US.
                var tag = language.Value.Split('-')[0].Trim().ToLower();
                var value = SupportedCultures.FirstOrDefault(x => x.TwoLetterISOLanguageName.Contains(tag));
                if (value != null)
                    return value;
            }
        }
        catch (Exception)
        {}

        // Reached when no language matches and after any exception while parsing the header.
        return SystemCulture;
    }

    public static CultureInfo Ru = new CultureInfo("ru-RU");
    public static CultureInfo En = new CultureInfo("en-US");
    public static CultureInfo DefaultCulture = En;
    public static IEnumerable<CultureInfo> SupportedCultures { get; } = [Ru, En];

    public static void ExecuteForSupportedLanguages(Action action)
    {
        foreach (var culture in SupportedCultures)
        {
            // Each run gets its own scope, disposed before the next culture is entered.
            using var localeScope = new LocalizationScope(culture);
            action();
        }
    }
}
