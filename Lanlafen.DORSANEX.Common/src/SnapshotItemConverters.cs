/*
 * Turns raw snapshot values into typed values. Each converter casts its input to string and tries
 * one TryParse; it returns the parsed value, or the original input unchanged when parsing fails.
 * Numeric converters accept NumberStyles.Any under the invariant culture, while bool and Guid
 * parsing take no culture. BuildSnapshotItemConverter maps a converter type to a new converter
 * instance.
 */
using System;
using System.Globalization;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

public class EmptyConverter : ISnapshotItemConverter
{
    /// <summary>
    /// Returns the input as it is; this is what string-to-string items get.
    /// </summary>
    public object? Convert(object value) => value;
}

public class StrToBoolConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        // A non-string input throws InvalidCastException. A null input casts to null, fails
        // parsing and is returned as null.
        var input = (string)value;
        // Accepts true or false in any letter case, with surrounding whitespace; "1" or "yes" fail
        // and stay strings.
        return bool.TryParse(input, out var result) ? result : value;
    }
}

public class StrToByteConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // Out-of-range input fails instead of wrapping: "300" stays the string "300".
        return byte.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToDateTimeConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // A string without an offset parses to a DateTime of unspecified kind.
        return DateTime.TryParse(input, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : value;
    }
}

public class StrToDecimalConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // NumberStyles.Any allows thousands separators, exponents and parentheses, so "(1,234.5)"
        // parses to -1234.5.
        return decimal.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToDoubleConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // Exponent input such as "1e3" parses to 1000.
        return double.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToFloatConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // The value is kept at float precision, so digits beyond it are rounded.
        return float.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToGuidConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // Accepts the standard Guid layouts, with or without hyphens and braces.
        return Guid.TryParse(input, out var result) ? result : value;
    }
}

public class StrToIntConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // Because NumberStyles.Any allows a decimal point, "12.0" parses to 12, but "12.5" fails
        // and stays a string.
        return int.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToLongConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // A value past the long range, such as 9223372036854775808, fails and is returned as the
        // string.
        return long.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToSbyteConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // The range is -128 to 127, so "-129" stays a string.
        return sbyte.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToShortConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // The range is -32768 to 32767; anything outside it stays a string.
        return short.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToTimeSpanConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // Reads forms like "1.02:03:04" as 1 day, 2 hours, 3 minutes and 4 seconds.
        return TimeSpan.TryParse(input, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToUintConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // The style allows a leading minus sign, but "-1" is out of range and stays a string.
        return uint.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToUlongConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // The range starts at 0, so any negative non-zero value stays a string.
        return ulong.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public class StrToUshortConverter : ISnapshotItemConverter
{
    public object? Convert(object value)
    {
        var input = (string)value;
        // The range is 0 to 65535; "65536" stays a string.
        return ushort.TryParse(input, NumberStyles.Any, CultureInfo.InvariantCulture, out var result) ? result : value;
    }
}

public static class SnapshotItemConverterUtilies
{
    /// <summary>
    /// Returns a new converter on each call. NotDefined yields null so callers can skip conversion,
    /// StrToStr yields the pass-through converter, and any value not listed throws
    /// NotSupportedException.
    /// </summary>
    public static ISnapshotItemConverter? BuildSnapshotItemConverter(SnapshotItemConverterType converterType)
    {
        if (converterType == SnapshotItemConverterType.NotDefined)
            return null;

        return converterType switch {
            SnapshotItemConverterType.NotDefined => null,
            SnapshotItemConverterType.StrToGuid => new StrToGuidConverter(),
            SnapshotItemConverterType.StrToBool => new StrToBoolConverter(),
            SnapshotItemConverterType.StrToByte => new StrToByteConverter(),
            SnapshotItemConverterType.StrToSbyte => new StrToSbyteConverter(),
            SnapshotItemConverterType.StrToShort => new StrToShortConverter(),
            SnapshotItemConverterType.StrToUshort => new StrToUshortConverter(),
            SnapshotItemConverterType.StrToInt => new StrToIntConverter(),
            SnapshotItemConverterType.StrToUint => new StrToUintConverter(),
            SnapshotItemConverterType.StrToLong => new StrToLongConverter(),
            SnapshotItemConverterType.StrToUlong => new StrToUlongConverter(),
            SnapshotItemConverterType.StrToFloat => new StrToFloatConverter(),
            SnapshotItemConverterType.StrToDouble => new StrToDoubleConverter(),
            SnapshotItemConverterType.StrToDecimal => new StrToDecimalConverter(),
            SnapshotItemConverterType.StrToStr => new EmptyConverter(),
            SnapshotItemConverterType.StrToDateTime => new StrToDateTimeConverter(),
            SnapshotItemConverterType.StrToTimeSpan => new StrToTimeSpanConverter(),
            _ => throw new NotSupportedException(),
        };
    }
}
