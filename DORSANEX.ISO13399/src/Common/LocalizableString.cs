/*
 * Pairs a default text value with optional per-locale variants, used for names and descriptions
 * throughout the model.
 */
using System;
using System.Collections.Generic;

namespace DORSANEX.ISO13399.Common
{
    public class LocalizableString
    {
        public string Value { get; private set; }
        public IReadOnlyCollection<LocaleString> Localizations { get; set; }

        public LocalizableString(string value, params LocaleString[] localizations)
        {
            this.Value = value;
            // Passing no localizations leaves Localizations null rather than empty.
            if (localizations != null && localizations.Length > 0)
                this.Localizations = Array.AsReadOnly(localizations);
        }
    }
}
