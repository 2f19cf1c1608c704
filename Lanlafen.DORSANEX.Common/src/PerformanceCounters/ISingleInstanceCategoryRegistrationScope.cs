/*
 * Disposable scope for a single-instance category that registers counters by name, help text and
 * type.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public interface ISingleInstanceCategoryRegistrationScope : System.IDisposable
{
    ISingleInstancePerformanceCounter RegisterCounter(System.String name, System.String help, DorsanexPerformanceCounterType counterType);
}
