/*
 * Converts between TimeSpan and hh:mm:ss text where hours may exceed 23.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  internal static class TimeSpanHelper
  {
    public static TimeSpan Parse_hhmmss(string str)
    {
      var index = str.IndexOf(':');
      var hours = int.Parse(str.Substring(0, index));

      // Hours are split into days for TimeSpan.Parse: "27:05:10" becomes "1.03:05:10".
      return TimeSpan.Parse($"{hours/24}.{hours%24:00}{str.Substring(index)}");
    }

    public static string Format_hhmmss(TimeSpan timeSpan)
    {
      // Days fold back into hours, so 1.03:05:10 prints as "27:05:10".
      var hours = timeSpan.Days*24 + timeSpan.Hours;
      return $"{hours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
    }
  }
}
