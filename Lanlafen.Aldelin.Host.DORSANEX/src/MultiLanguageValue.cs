/*
 * Represents one text in every supported culture as an array of culture-name and value pairs. It
 * also records the culture that was current when the object was built.
 */
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [JsonExcludeTypeInfo]
  public class MultiLanguageValue
  {
    public string DisplayCultureName { get; set; }

    public LanguageValue[] Values { get; set; }

    /// <summary>
    /// Maps each localization's culture name to its text, then emits one entry per supported
    /// culture in that order, with null where no localization exists. For example, supported
    /// cultures en and de with only an en entry "Drill" give [en: Drill, de: null]. Cultures
    /// outside the supported list are dropped, and a repeated culture name makes ToDictionary
    /// throw.
    /// </summary>
    public static MultiLanguageValue Get<T, TK>(DORSANEXLocalizationSet<T> localizations, Func<T, string> valueGetFunc) where T : DORSANEXLocalization<TK> where TK : Entity
    {
      var names = localizations.ToDictionary(c => c.CultureName, valueGetFunc);
      return new MultiLanguageValue(LocalizationManager.SupportedCultures
        .Select(c => new LanguageValue(c.Name, names.TryGetValue(c.Name, out string name) ? name : null)).ToArray());
    }

    public MultiLanguageValue()
    {
      DisplayCultureName = LocalizationManager.CurrentCulture.Name;
      // Every supported culture gets an entry with a null value.
      Values = LocalizationManager.SupportedCultures.Select(c => new LanguageValue(c.Name, null)).ToArray();
    }

    public MultiLanguageValue(LanguageValue[] values)
    {
      DisplayCultureName = LocalizationManager.CurrentCulture.Name;
      Values = values;
    }
  }

  [JsonExcludeTypeInfo]
  public class LanguageValue
  {
    public string CultureName { get; set; }

    public string Value { get; set; }

    public LanguageValue()
    {
    }

    public LanguageValue(string cultureName, string value)
    {
      CultureName = cultureName;
      Value = value;
    }
  }
}
