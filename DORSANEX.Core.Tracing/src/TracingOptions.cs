/*
 * Tracing settings read through IOptionsMonitor; both duration thresholds are milliseconds and
 * default to 100.
 */
namespace DORSANEX.Core.Tracing;

public class TracingOptions
{
    public bool EnableRequestTracing { get; set; }
    public string? Path { get; set; }
    public long MinimumApiRequestDuration { get; set; } = 100L;
    public bool LogDbCommands { get; set; } = true;
    public long MinimumDbCommandDuration { get; set; } = 100L;
}
