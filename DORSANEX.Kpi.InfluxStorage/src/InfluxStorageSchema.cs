/*
 * Holds the InfluxDB connection settings. CreateFor fills them from connection properties and uses
 * a fallback for each key that is missing.
 */
namespace DORSANEX.Kpi.InfluxStorage;

public class InfluxStorageSchema
{
    public string Token { get; set; } = null!;

    public string Host { get; set; } = "http://localhost:8086";

    public string Measurement { get; set; } = "values";
    public string Bucket { get; set; } = "kpiBucket";
    public string Organization { get; set; } = "kpiOrganization";

    public string User { get; set; } = null!;
    public string Password { get; set; } = null!;

    public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Organization falls back to "kpi" here rather than to the property initializer's value, so
    /// the two defaults differ.
    /// </summary>
    internal static InfluxStorageSchema CreateFor(ConnectionProperties connection)
    {
        static TimeSpan GetTimeout(ConnectionProperties connection)
        {
            // A missing key yields "30". A value that is not an integer, such as "abc", also gives
            // 30 seconds, because TryParse fails and leaves 0, which the next line replaces.
            bool hasTimeout = int.TryParse(connection.GetProperty("timeout", "30"), out int seconds);
            seconds = hasTimeout ? seconds : 30;
            return TimeSpan.FromSeconds(seconds);
        }

        return new InfluxStorageSchema
        {
            Host = connection.GetProperty("host", "http://localhost:8086"),
            Organization = connection.GetProperty("organization", "kpi"),
            Bucket = connection.GetProperty("bucket", "kpiBucket"),
            Measurement = connection.GetProperty("measurement", "values"),

            User = connection.GetProperty("user", "user"),
            Password = connection.GetProperty("password", "password"),
            Token = connection.GetProperty("token", ""),

            Timeout = GetTimeout(connection)
        };
    }
}
