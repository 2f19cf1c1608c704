/*
 * No-op multi-instance scope: every registration returns the shared void counter, whatever name or
 * type is given, and Dispose has nothing to complete.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public sealed class VoidMultiInstanceCategoryRegistrationScope : IMultiInstanceCategoryRegistrationScope
{
    public static VoidMultiInstanceCategoryRegistrationScope Instance = new();

    public IMultiInstancePerformanceCounter RegisterCounter(
        string name,
        string help,
        DorsanexPerformanceCounterType counterType)
    {
        return VoidMultiInstancePerformanceCounter.Instance;
    }

    public void Dispose()
    {
    }
}
