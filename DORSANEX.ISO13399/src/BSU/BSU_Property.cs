/*
 * Models a property entry with a symbol, short name, type, measure, format and localizable
 * description, plus an optional read-only list of codes. BSU_Class groups these entries in its
 * Properties list.
 */
using System;
using System.Collections.Generic;

namespace DORSANEX.ISO13399.BSU
{
    public class BSU_Property : BSU_Object
    {
        public string Symbol { get; private set; }
        public string ShortName { get; private set; }
        public string Type { get; private set; }
        public string Measure { get; private set; }
        public string Format { get; private set; }
        public Common.LocalizableString Description { get; private set; }
        public IReadOnlyCollection<BSU_PropertyCode> Codes { get; private set; }

        public BSU_Property(string bsu, int version, Common.LocalizableString name, string symbol, string shortName, string type, string measure, string format, Common.LocalizableString description, params BSU_PropertyCode[] codes) : base(bsu, version, name)
        {
            Symbol = symbol;
            ShortName = shortName;
            Type = type;
            Measure = measure;
            Format = format;
            Description = description;
            // Passing no codes leaves Codes null rather than an empty collection, so readers must
            // check for null first.
            if (codes != null && codes.Length > 0)
                Codes = Array.AsReadOnly(codes);
        }
    }
}
