using Lanlafen.DORSANEX.Common.PerformanceCounters;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Counters of the indicator value files (IndicatorFileProvider): records, bytes and times read and written.
/// The counters are static, as IndicatorFileProvider reads them without an instance; until Initialize registers
/// them (DorsanexHostInitializer) they are void counters, so updates made before then are dropped.
/// </summary>
public class FileIndicatorPerformanceCounters
{
    private readonly IPerformanceCounterService performanceCounterService;

    public static ISingleInstancePerformanceCounter ReadRecordCount { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter ReadRecordPerSecond { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter ReadByteCount { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter ReadBytePerSecond { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter ReadTime { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;

    public static ISingleInstancePerformanceCounter WriteRecordCount { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter WriteRecordPerSecond { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter WriteByteCount { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter WriteBytePerSecond { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;
    public static ISingleInstancePerformanceCounter WriteTime { get; private set; } = VoidSingleInstancePerformanceCounter.Instance;

    /// <summary>
    /// Registers the counters in one single-instance category. The times are the ticks of the last read or write.
    /// </summary>
    public void Initialize()
    {
        using var scope = performanceCounterService.Registry.RegisterSingleInstanceCategory(
            "DORSANEX File Indicators",
            "DORSANEX File Indicators");

        ReadRecordCount = scope.RegisterCounter("Records read total", "Total indicator records read", DorsanexPerformanceCounterType.NumberOfItems64);
        ReadRecordPerSecond = scope.RegisterCounter("Records read per second", "Indicator records read per second", DorsanexPerformanceCounterType.RateOfCountsPerSecond64);
        ReadByteCount = scope.RegisterCounter("Bytes read total", "Total indicator file bytes read", DorsanexPerformanceCounterType.NumberOfItems64);
        ReadBytePerSecond = scope.RegisterCounter("Bytes read per second", "Indicator file bytes read per second", DorsanexPerformanceCounterType.RateOfCountsPerSecond64);
        ReadTime = scope.RegisterCounter("Read time", "Ticks of the last indicator file read", DorsanexPerformanceCounterType.NumberOfItems64);

        WriteRecordCount = scope.RegisterCounter("Records written total", "Total indicator records written", DorsanexPerformanceCounterType.NumberOfItems64);
        WriteRecordPerSecond = scope.RegisterCounter("Records written per second", "Indicator records written per second", DorsanexPerformanceCounterType.RateOfCountsPerSecond64);
        WriteByteCount = scope.RegisterCounter("Bytes written total", "Total indicator file bytes written", DorsanexPerformanceCounterType.NumberOfItems64);
        WriteBytePerSecond = scope.RegisterCounter("Bytes written per second", "Indicator file bytes written per second", DorsanexPerformanceCounterType.RateOfCountsPerSecond64);
        WriteTime = scope.RegisterCounter("Write time", "Ticks of the last indicator file write", DorsanexPerformanceCounterType.NumberOfItems64);
    }

    public FileIndicatorPerformanceCounters(IPerformanceCounterService performanceCounterService)
    {
        this.performanceCounterService = performanceCounterService;
    }
}
