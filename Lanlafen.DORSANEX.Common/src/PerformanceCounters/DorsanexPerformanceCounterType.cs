/*
 * Kinds of performance counter a registration can request, each with an explicit numeric value.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public enum DorsanexPerformanceCounterType
{
    NumberOfItems32 = 65536,
    NumberOfItems64 = 65792,
    RateOfCountsPerSecond32 = 272696320,
    RateOfCountsPerSecond64 = 272696576,
    AverageTimer32 = 805438464,
}
