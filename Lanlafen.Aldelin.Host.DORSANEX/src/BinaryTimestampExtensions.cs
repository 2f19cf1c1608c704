using System.Globalization;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Conversions of timestamps kept as DateTime binary values (DateTime.ToBinary).
/// </summary>
public static class BinaryTimestampExtensions
{
    /// <summary>
    /// ISO 8601 text with the UTC offset, e.g. 2024-05-01T10:00:00.0000000+03:00; a local or
    /// unspecified time takes the local offset, a UTC time +00:00.
    /// </summary>
    public static string BinaryToISO8601TimezoneString(this long binary) =>
        new DateTimeOffset(DateTime.FromBinary(binary)).ToString("o", CultureInfo.InvariantCulture);
}
