/*
 * Converts dates with offsets and time spans to and from the text used by the XML wrappers. Dates
 * are written day first and dot-separated, with an offset suffix only when the offset is not zero;
 * parsing accepts the same shape through a regular expression.
 */
namespace DORSANEX.Core.ImportExport;

using System;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using System.Xml.Serialization;

public class XmlDateTimeOffsetHelper
{
    private static string regexString =
        "^(?<day>\\d{1,2})\\.(?<month>\\d{2})\\.(?<year>\\d{4}) (?<hour>\\d{1,2}):(?<minute>\\d{2}):(?<second>\\d{2})(\\.(?<millisecond>[0-9]+))?(\\s(?<timezonesign>\\+|\\-)(?<timezone>\\d+:\\d{2}))?$";
    private static Regex regex = new Regex(regexString, RegexOptions.Compiled);

    public static string Serialize(DateTimeOffset value)
    {
        // Milliseconds are not padded, so 5 ms is written as ".5"; parsing reads the digits as an
        // integer and gets 5 back.
        var result =
            $"{value.Day:D2}.{value.Month:D2}.{value.Year:D4} {value.Hour:D2}:{value.Minute:D2}:{value.Second:D2}.{value.Millisecond}";
        if (value.Offset != TimeSpan.Zero)
        {
            // Positive hours get a "+", while negative hours carry their own minus from D2
            // formatting, so an offset of -3 h becomes "-03:00".
            var tzInfo = (value.Offset.Hours > 0 ? "+" : "") + $"{value.Offset.Hours:D2}:{Math.Abs(value.Offset.Minutes):D2}";
            result += $" {tzInfo}";
        }

        return result;
    }

    public static string Serialize(DateTimeOffset? value) => Serialize(value ?? DateTimeOffset.MinValue);

    public static DateTimeOffset Deserialize(string value)
    {
        // Null gives DateTimeOffset.MinValue; text that does not match the pattern throws
        // ArgumentException.
        if (value == null)
        {
            return DateTimeOffset.MinValue;
        }

        var m = regex.Match(value);
        if (!m.Success)
        {
            throw new ArgumentException();
        }

        var day = Convert.ToInt32(m.Groups["day"].Value);
        var month = Convert.ToInt32(m.Groups["month"].Value);
        var year = Convert.ToInt32(m.Groups["year"].Value);
        var hour = Convert.ToInt32(m.Groups["hour"].Value);
        var minute = Convert.ToInt32(m.Groups["minute"].Value);
        var second = Convert.ToInt32(m.Groups["second"].Value);
        var millisecond = m.Groups["millisecond"].Success ? Convert.ToInt32(m.Groups["millisecond"].Value) : 0;
        // A "+" sign is dropped and a "-" is kept, so "+03:00" parses to 3 h and "-03:00" to -3 h;
        // a missing offset gives a zero offset.
        var sign = m.Groups["timezonesign"].Success ? (m.Groups["timezonesign"].Value != "+" ? m.Groups["timezonesign"].Value : "") : "";
        var timezone = m.Groups["timezone"].Success ? TimeSpan.Parse(sign + m.Groups["timezone"].Value) : TimeSpan.Zero;
        return new DateTimeOffset(year, month, day, hour, minute, second, millisecond, timezone);
    }
}

public class XmlTimeSpanHelper
{
    public static string Serialize(TimeSpan value) => value.ToString();

    public static TimeSpan Deserialize(string value)
    {
        // Blank or null text gives TimeSpan.Zero instead of a parse error.
        if (string.IsNullOrWhiteSpace(value))
        {
            return TimeSpan.Zero;
        }

        return TimeSpan.Parse(value);
    }
}
