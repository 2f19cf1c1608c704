/*
 * No-op single-instance scope: RegisterCounter ignores its arguments and returns the shared void
 * counter, and Dispose does nothing.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public sealed class VoidSingleInstanceCategoryRegistrationScope : ISingleInstanceCategoryRegistrationScope
{
    public static VoidSingleInstanceCategoryRegistrationScope Instance = new();

    public ISingleInstancePerformanceCounter RegisterCounter(
        string name,
        string help,
        DorsanexPerformanceCounterType counterType)
    {
        return VoidSingleInstancePerformanceCounter.Instance;
    }

    public void Dispose()
    {
    }
}
