/*
 * Write-only Newtonsoft.Json converter that writes a dictionary's keys exactly as stored, whatever
 * naming strategy the serializer would otherwise apply to them.
 */
using Newtonsoft.Json.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

using System.Collections.Generic;
using Newtonsoft.Json;

public class VerbatimDictionaryConverter<TKey, TValue> : JsonConverter<IDictionary<TKey, TValue>>
{
    public override void WriteJson(JsonWriter writer, IDictionary<TKey, TValue> value, JsonSerializer serializer)
    {
        // Copying the entries into the surrogate brings its DefaultNamingStrategy attribute into
        // play, which leaves keys unchanged.
        serializer.Serialize(writer, new VerbatimDictionarySerializationSurrogate(value));
    }

    /// <summary>
    /// With CanRead false, the serializer does not use this converter for reading; ReadJson throws
    /// if it is called anyway.
    /// </summary>
    public override bool CanRead => false;

    public override IDictionary<TKey, TValue> ReadJson(JsonReader reader, Type objectType,
        IDictionary<TKey, TValue> existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        throw new NotSupportedException();
    }

    [JsonDictionary(NamingStrategyType = typeof(DefaultNamingStrategy))]
    private class VerbatimDictionarySerializationSurrogate : Dictionary<TKey, TValue>
    {
        public VerbatimDictionarySerializationSurrogate(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }
    }
}
