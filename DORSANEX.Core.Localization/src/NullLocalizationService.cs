/*
 * Service that performs no localization: every call returns the key unchanged and ignores any
 * parameters, and TryTranslate always reports success.
 */
using System.Diagnostics.CodeAnalysis;

namespace DORSANEX.Core.Localization;

public sealed class NullLocalizationService: ILocalizationService
{
    public string Translate(string key) => key;
    public string Translate(string key, params object[] parameters) => key;
    public bool TryTranslate(string key, [NotNullWhen(true)] out string result)
    {
        result = key;
        return true;
    }
    public bool TryTranslate(string key, [NotNullWhen(true)] out string result, params object[] parameters)
    {
        result = key;
        return true;
    }
}
