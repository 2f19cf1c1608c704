/*
 * Holds a LANGUAGE entity as two codes, a country code and a language code, stored exactly as
 * passed.
 */
namespace DORSANEX.StepFile.Parser
{
    [EntityInfo(Name = "LANGUAGE")]
    public class LANGUAGE : Entity
    {
        public string CountryCode { get; protected set; }

        public string LanguageCode { get; protected set; }

        public LANGUAGE(string countryCode, string languageCode)
        {
            this.CountryCode = countryCode;
            this.LanguageCode = languageCode;
        }
    }
}
