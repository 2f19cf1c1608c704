using System;
using Newtonsoft.Json;

namespace DORSANEX.Core.DO;

/// <summary>
/// Reads offsets as the same instant in the server's local offset, as DateTimeZoneHandling.Local
/// does for DateTime; writes them unchanged.
/// </summary>
public class DateTimeOffsetJsonConverter : JsonConverter<DateTimeOffset>
{
    public override DateTimeOffset ReadJson(JsonReader reader, Type objectType, DateTimeOffset existingValue,
        bool hasExistingValue, JsonSerializer serializer)
    {
        return reader.Value switch
        {
            DateTimeOffset dateTimeOffset => dateTimeOffset.ToLocalTime(),
            DateTime dateTime => new DateTimeOffset(dateTime).ToLocalTime(),
            string text => DateTimeOffset.Parse(text, serializer.Culture).ToLocalTime(),
            _ => throw new JsonSerializationException($"Unexpected token {reader.TokenType} when reading {nameof(DateTimeOffset)}.")
        };
    }

    public override void WriteJson(JsonWriter writer, DateTimeOffset value, JsonSerializer serializer)
    {
        writer.WriteValue(value);
    }
}
