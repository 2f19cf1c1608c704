/*
 * Registry that records nothing. Both registration methods return shared no-op scopes, so callers
 * can register and update counters without checking whether metrics are enabled, and disposing it
 * does nothing.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public sealed class VoidPerformanceCountersRegistry : IPerformanceCountersRegistry
{
    public static VoidPerformanceCountersRegistry Instance = new();

    public IMultiInstanceCategoryRegistrationScope RegisterMultiInstanceCategory(string catName, string catHelp)
    {
        return VoidMultiInstanceCategoryRegistrationScope.Instance;
    }

    public ISingleInstanceCategoryRegistrationScope RegisterSingleInstanceCategory(string catName, string catHelp)
    {
        return VoidSingleInstanceCategoryRegistrationScope.Instance;
    }

    public void Dispose()
    {
    }
}
