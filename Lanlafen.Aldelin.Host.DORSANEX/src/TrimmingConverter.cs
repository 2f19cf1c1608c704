/*
 * Newtonsoft converter that writes string values cut to a fixed maximum length and is never used
 * for reading; HideArgumentsAuditAction registers it with 200.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    internal class TrimmingConverter : JsonConverter
    {
        private readonly int length;

        public TrimmingConverter(int length)
        {
            this.length = length;
        }

        public override bool CanRead => false;

        public override bool CanWrite => true;

        public override bool CanConvert(Type objectType) => objectType == typeof(string);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is string stringValue && stringValue.Length > length)
            {
                // With length 200, a 250-character string is written as its first 200 characters;
                // shorter strings are written unchanged.
                value = stringValue.Substring(0, length);
            }

            JToken.FromObject(value).WriteTo(writer);
        }
    }
}
