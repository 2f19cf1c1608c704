/*
 * JSON converter that reads an object of extra fields into an ExtraFieldsContainer and writes one
 * back as a JSON object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExtraFieldsJSonConverter : JsonConverter<ExtraFieldsContainer>
  {
    public override ExtraFieldsContainer ReadJson(JsonReader reader, Type objectType, ExtraFieldsContainer existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      // A JSON null becomes an empty dictionary, so nothing is added; each entry is then added to
      // the existing container, which must have been supplied.
      var extraFields = serializer.Deserialize<Dictionary<string, object>>(reader) ?? new Dictionary<string, object>();
      foreach(var item in extraFields)
        existingValue.Add(item.Key, item.Value);
      return existingValue;
   }

    public override void WriteJson(JsonWriter writer, ExtraFieldsContainer value, JsonSerializer serializer)
    {
      // Only an object-shaped token is written; any other shape writes nothing.
      JToken jt = JToken.FromObject(value);

      if (jt is JObject jo)
        jo.WriteTo(writer);
    }
  }
}
