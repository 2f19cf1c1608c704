/*
 * No-op multi-instance counter with an empty name; every instance lookup returns the same shared
 * void single-instance counter.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public class VoidMultiInstancePerformanceCounter : IMultiInstancePerformanceCounter
{
    public static VoidMultiInstancePerformanceCounter Instance = new();
    public string Name => string.Empty;

    public ISingleInstancePerformanceCounter this[string instance] => VoidSingleInstancePerformanceCounter.Instance;
}
