using System.Diagnostics.CodeAnalysis;

namespace DORSANEX.Core.Localization;

/// <summary>
/// Translates text keys into localized wording.
/// </summary>
public interface ILocalizationService
{
    /// <summary>
    /// Returns false when no translation exists; result is then null, otherwise guaranteed
    /// non-null.
    /// </summary>
    bool TryTranslate(string key, [NotNullWhen(true)] out string? result);
    string Translate(string key);
    string Translate(string key, params object[] parameters);
    bool TryTranslate(string key, [NotNullWhen(true)] out string? result, params object[] parameters);
}

/// <summary>
/// Translates with the keys of the resource type T first, then with the common table.
/// </summary>
public interface ILocalizationService<T> : ILocalizationService
{
}
