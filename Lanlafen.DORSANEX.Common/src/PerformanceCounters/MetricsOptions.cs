namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

/// <summary>
/// Options for choosing how runtime metrics are published.
/// </summary>
public class MetricsOptions
{
    /// <summary>
    /// Force to use .NET Meters API. Useful when running DORSANEX as system service.
    /// </summary>
    public bool UseMeters { get; set; }
}
