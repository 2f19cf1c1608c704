using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DORSANEX.Core.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// One text in the supported cultures, keyed by culture name; a culture with no value (or a
  /// null one) counts as missing.
  /// </summary>
  public class LanguageValuesModel
  {
    private readonly Dictionary<string, string> values = new();

    /// <summary>
    /// No text yet; the cultures' texts are set one by one through CurrentValue.
    /// </summary>
    public LanguageValuesModel()
    {
    }

    /// <summary>
    /// The same text for every supported culture (a name that comes in one language only).
    /// </summary>
    public LanguageValuesModel(string value)
    {
      foreach (var culture in LocalizationManager.SupportedCultures)
        values[culture.Name] = value;
    }

    /// <summary>
    /// The Russian and the English text; Default, when given, stands for any other culture.
    /// </summary>
    public LanguageValuesModel(string Ru, string En, string Default = null)
    {
      values[LocalizationManager.Ru.Name] = Ru;
      values[LocalizationManager.En.Name] = En;
      this.Default = Default;
    }

    public LanguageValuesModel(IEnumerable<LanguageValue> languageValues)
    {
      foreach (var languageValue in languageValues ?? [])
        values[languageValue.CultureName] = languageValue.Value;
    }

    public string Default { get; }

    /// <summary>
    /// The text of LocalizationManager.CurrentCulture; setting it sets that culture's text only.
    /// </summary>
    public string CurrentValue
    {
      get => TryGetLocalizedValue(LocalizationManager.CurrentCulture, out var value) ? value : null;
      set => values[LocalizationManager.CurrentCulture.Name] = value;
    }

    public bool TryGetLocalizedValue(CultureInfo culture, out string value)
    {
      if (values.TryGetValue(culture.Name, out value) && value != null)
        return true;
      value = Default;
      return value != null;
    }

    /// <summary>
    /// One entry per supported culture, in supported-culture order, with a null Value where the
    /// culture has none.
    /// </summary>
    public void AddLocalizedValue(CultureInfo culture, string value) => values[culture.Name] = value;

    public IEnumerable<LanguageValue> GetLocalizedNameModels() =>
      LocalizationManager.SupportedCultures
        .Select(culture => new LanguageValue(culture.Name, TryGetLocalizedValue(culture, out var value) ? value : null))
        .ToArray();
  }
}
