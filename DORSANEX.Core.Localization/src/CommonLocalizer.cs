/*
 * Resolves keys to strings through an IStringLocalizer for the culture of the active
 * LocalizationScope. When the current culture gives nothing, it retries with
 * LocalizationManager.DefaultCulture, and it caches each hit per culture. TryTranslate is the base
 * lookup. The Translate overloads return the key itself on a miss, and the parameter overloads
 * pass the result through string.Format.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Localization;

namespace DORSANEX.Core.Localization;

public class CommonLocalizer<T>(IStringLocalizer<T> commonLocalizer): ILocalizationService
{
    protected IStringLocalizer<T> commonLocalizer = commonLocalizer ?? throw new ArgumentNullException(nameof(commonLocalizer));
    /// <summary>
    /// Per-culture map of key to resolved text; only found values are stored, so a missing key is
    /// asked of the localizer again on every call.
    /// </summary>
    protected ConcurrentDictionary<System.Globalization.CultureInfo, ConcurrentDictionary<string, string>> cache = new();

    protected System.Globalization.CultureInfo GetCurrentCulture() => LocalizationManager.CurrentCulture;

    protected bool InnerTryGetByCulture(string key, IStringLocalizer localizer, System.Globalization.CultureInfo culture, [NotNullWhen(true)] out string result)
    {
        if (cache.TryGetValue(culture, out var cultureDict) && cultureDict.TryGetValue(key, out var cultureResult))
        {
            result = cultureResult;
            return true;
        }

        // The thread's UI culture is switched because the wrapped localizer reads CurrentUICulture
        // to pick its resources; it is restored right after the indexer call.
        var previousCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
        var localized = localizer[key];
        System.Threading.Thread.CurrentThread.CurrentUICulture = previousCulture;
        if (localized.ResourceNotFound)
        {
            result = null;
            return false;
        }
        
        cultureResult = localized.Value;
        if (!cache.TryGetValue(culture, out cultureDict))
        {
            cultureDict = new();
            cache.TryAdd(culture, cultureDict);
        }
        cultureDict.TryAdd(key, cultureResult);
        result = cultureResult;
        return true;
    }

    protected bool InnerTryGet(string key, IStringLocalizer localizer, [NotNullWhen(true)] out string result)
    {
        var currentCulture = GetCurrentCulture();
        // True when the current culture differs from the default, e.g. ru-RU, so a miss is retried
        // in en-US; when they are equal the second lookup is skipped.
        var isDefaultLocalize = currentCulture != LocalizationManager.DefaultCulture;
        return InnerTryGetByCulture(key, localizer, currentCulture, out result) ||
               (isDefaultLocalize && InnerTryGetByCulture(key, localizer, LocalizationManager.DefaultCulture, out result));
    }

    public virtual bool TryTranslate(string key, [NotNullWhen(true)] out string result) =>
        InnerTryGet(key, commonLocalizer, out result);

    public virtual bool TryTranslate(string key, [NotNullWhen(true)] out string result, params object[] parameters)
    {
        ArgumentNullException.ThrowIfNull(parameters);
        if (!TryTranslate(key, out result))
            return false;
        result = string.Format(result, parameters);
        return true;
    }

    public virtual string Translate(string key) => TryTranslate(key, out var result) ? result : key;

    public virtual string Translate(string key, params object[] parameters) => TryTranslate(key, out var result) ? string.Format(result, parameters) : key;
}
