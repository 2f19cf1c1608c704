/*
 * Converts a value to a given type, with special parsing for decimal, TimeSpan and dates.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public static class ObjectConverter
  {
    public static object Convert(object value, Type destinationType)
    {
      var str = (value?.ToString()) ?? string.Empty;
      // Empty input for a value type gives its default; for a nullable type such as int? that
      // default is null.
      if (string.IsNullOrEmpty(str) && destinationType.IsValueType)
        return Activator.CreateInstance(destinationType);
      destinationType = Nullable.GetUnderlyingType(destinationType) ?? destinationType;
      if (destinationType == typeof(decimal))
      {
        // A comma is accepted as the decimal mark, so "1,5" parses as 1.5 under invariant rules.
        str = str.Replace(',', '.');
        return decimal.Parse(str, NumberStyles.Any, CultureInfo.InvariantCulture);
      }
      if (destinationType == typeof(TimeSpan))
        return TimeSpan.Parse(str);
      if (destinationType == typeof(DateTimeOffset) || destinationType == typeof(DateTimeOffset?))
        return string.IsNullOrEmpty(str) ? null : (object)DateTimeOffset.Parse(str);
      // Dates and TimeSpan parse with the current culture. Other types go through
      // Convert.ChangeType using the original value, not its text.
      if (destinationType == typeof(DateTime) || destinationType == typeof(DateTime?))
        return string.IsNullOrEmpty(str) ? null : (object)DateTime.Parse(str);
      else
        return System.Convert.ChangeType(value, destinationType);
    }
  }
}
