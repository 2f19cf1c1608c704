/*
 * Log entry with timestamp, level, logger name and message, plus a property bag exposed as
 * strings.
 */
using DORSANEX.Core.Contracts;

namespace DORSANEX.Kpi.Contracts;

// ReSharper disable once InconsistentNaming
public class LogMessage : IIdContainer
{
    private readonly IDictionary<object, object> properties;

    /// <summary>
    /// Stores the caller's dictionary reference, so later changes to it show in Props.
    /// </summary>
    public LogMessage(IDictionary<object, object> properties)
        => this.properties = properties;

    public long Id { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public string Level { get; set; }
    public string Logger { get; set; }
    public string Message { get; set; }

    public Dictionary<string, string> Props
    {
        get
        {
            try
            {
                // Builds a fresh copy on every read, turning keys and values into strings and
                // keeping null values as null.
                return properties.ToDictionary(kv => kv.Key.ToString(), kv => kv.Value?.ToString());
            }
            catch (Exception)
            {
                return properties.ToDictionary(kv => kv.Key.ToString(), kv => kv.Value.ToString());
            }
        }
    }
}
