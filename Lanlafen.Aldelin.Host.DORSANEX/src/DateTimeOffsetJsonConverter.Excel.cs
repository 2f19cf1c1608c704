/*
 * Reads JSON dates into DateTimeOffset values at the machine's local offset for filter
 * deserialization. DateTimeOffset tokens pass through unchanged, and writing always throws
 * NotSupportedException.
 */
using Newtonsoft.Json;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class DateTimeOffsetJsonConverter : JsonConverter<DateTimeOffset>
  {
    public override DateTimeOffset ReadJson(JsonReader reader, System.Type objectType, DateTimeOffset existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
      DateTimeOffset dateTimeOffset = DateTimeOffset.MinValue;
      DateTime utcDateTime = DateTime.Now;

      object value = reader.Value;

      // Every shift uses the offset in effect now, not the offset in effect on the value's own
      // date.
      var localOffset = DateTimeOffset.Now.Offset;

      // Except for DateTimeOffset tokens, the result is built from utcDateTime
      // as a local-time offset, starting from the current time when no branch assigns it.
      if (value is DateTimeOffset)
        return (DateTimeOffset) value;
      else if (value is DateTime)
      {
        var dateTime = (DateTime) value;
        switch (dateTime.Kind)
        {
          case DateTimeKind.Unspecified:
          case DateTimeKind.Utc:
            // Unspecified is treated like UTC: 10:00 with a local offset of +02:00 becomes 12:00
            // local.
            utcDateTime = new DateTime(dateTime.Ticks + localOffset.Ticks, DateTimeKind.Local);
            break;
          case DateTimeKind.Local:
            // The reader's DateTimeZoneHandling.Local reads every dated value so: already local.
            utcDateTime = dateTime;
            break;
        }

        dateTimeOffset = new DateTimeOffset(dateTime);
      }
      else if (value is string strValue && DateTimeOffset.TryParse(strValue, out DateTimeOffset dateTimeOffsetValue))
      {
        // A zero-offset string is shifted the same way, so "10:00+00:00" under +02:00 reads as
        // 12:00 local.
        if (dateTimeOffsetValue.Offset == TimeSpan.Zero)
          utcDateTime = new DateTime((dateTimeOffsetValue + localOffset).DateTime.Ticks, DateTimeKind.Local);
        else
          utcDateTime = new DateTime((dateTimeOffsetValue.Date).Ticks, DateTimeKind.Local);
      }

      // The DateTimeOffset takes the offset that the local zone gives for this date.
      dateTimeOffset = new DateTimeOffset(utcDateTime);
      return dateTimeOffset;
    }
    public override void WriteJson(JsonWriter writer, DateTimeOffset value, JsonSerializer serializer)
    {
      throw new System.NotSupportedException();
    }

  }
}
