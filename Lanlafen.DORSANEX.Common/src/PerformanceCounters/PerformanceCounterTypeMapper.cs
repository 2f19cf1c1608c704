/*
 * Extension that converts each Dorsanex counter type into the Windows PerformanceCounterType of
 * the same name; it is used when counter definitions are built for a category. Any other value
 * throws NotSupportedException carrying the value's name, so a new enum member needs a case here
 * as well as in the Meter scopes.
 */
using System.Diagnostics;
using System.Runtime.Versioning;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

[SupportedOSPlatform("windows")]
public static class PerformanceCounterTypeMapper
{
    public static PerformanceCounterType Map(this DorsanexPerformanceCounterType dorsanexPerformanceCounterType) =>
        dorsanexPerformanceCounterType switch
        {
            DorsanexPerformanceCounterType.NumberOfItems32 => PerformanceCounterType.NumberOfItems32,
            DorsanexPerformanceCounterType.NumberOfItems64 => PerformanceCounterType.NumberOfItems64,
            DorsanexPerformanceCounterType.RateOfCountsPerSecond32 => PerformanceCounterType.RateOfCountsPerSecond32,
            DorsanexPerformanceCounterType.RateOfCountsPerSecond64 => PerformanceCounterType.RateOfCountsPerSecond64,
            DorsanexPerformanceCounterType.AverageTimer32 => PerformanceCounterType.AverageTimer32,
            _ => throw new System.NotSupportedException(dorsanexPerformanceCounterType.ToString())
        };
}
