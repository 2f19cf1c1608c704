/*
 * Holds one text value tagged with its locale; LocalizableString collects these as variants of its
 * default value.
 */
namespace DORSANEX.ISO13399.Common
{
    public class LocaleString
    {
        public string Locale { get; private set; }
        public string Value { get; private set; }

        public LocaleString(string locale, string value)
        {
            this.Locale = locale;
            this.Value = value;
        }
    }
}
