/*
 * Reads and writes TimeSpan JSON values as text. A day part is added only for spans of a day or
 * longer, and reading accepts either form.
 */
using Newtonsoft.Json;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX.Common;

public class TimeSpanJsonConverter : JsonConverter<TimeSpan>
{
    private const string TimeSpanFormatString = @"d\.hh\:mm\:ss";
    private const string TimeSpanNoDaysFormatString = @"hh\:mm\:ss";
    private TimeSpan day = TimeSpan.FromHours(24);

    public override void WriteJson(JsonWriter writer, TimeSpan value, JsonSerializer serializer)
    {
        string str = string.Empty;
        // The threshold is exactly 24 hours. For example, 25 hours 30 minutes gives 1.01:30:00,
        // and 90 minutes gives 01:30:00.
        if (value >= day)
        {
            str = value.ToString(TimeSpanFormatString) ?? "";
        }
        else
        {
            str = value.ToString(TimeSpanNoDaysFormatString) ?? "";
        }
        writer.WriteValue(str);
    }

    public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        TimeSpan timeSpan;
        // The format with days is tried first, then the one without. Text that matches neither, or
        // a null value, reads as zero.
        if (!TimeSpan.TryParseExact((string)reader.Value, TimeSpanFormatString, null, out timeSpan)
            && !TimeSpan.TryParseExact((string)reader.Value, TimeSpanNoDaysFormatString, null, out timeSpan))
        {
            return TimeSpan.Zero;
        }
        return timeSpan;
    }
}
