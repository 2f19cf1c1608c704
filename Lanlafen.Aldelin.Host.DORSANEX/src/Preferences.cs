/*
 * LocaleInfo takes a display name, a locale code and a language code from a CultureInfo.
 * Preferences holds the chosen display language together with a date-time locale string.
 */
using System.Globalization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class LocaleInfo
    {
        public string Name { get; set; }

        public string Locale { get; set; }

        public string Language { get; set; }

        public LocaleInfo(CultureInfo culture)
        {
            // Uppercases only the first character of the native name, so "français" becomes
            // "Français". ToUpper uses the current culture, and First throws
            // InvalidOperationException on an empty name.
            Name = string.Concat(culture.NativeName.First().ToString().ToUpper(), culture.NativeName.AsSpan(1));
            Locale = culture.Name;
            Language = culture.TwoLetterISOLanguageName;
        }
    }

    public class Preferences
    {
        public LocaleInfo DisplayLanguage { get; set; }

        ///<summary>
        ///DateTime locale string
        ///</summary>
        public string DateTimeLocale { get; set; }
    }
}
