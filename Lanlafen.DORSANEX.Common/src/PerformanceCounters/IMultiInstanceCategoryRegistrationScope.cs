/*
 * Disposable scope for a multi-instance category that registers counters by name, help text and
 * type.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public interface IMultiInstanceCategoryRegistrationScope : System.IDisposable
{
    IMultiInstancePerformanceCounter RegisterCounter(System.String name, System.String help, DorsanexPerformanceCounterType counterType);
}
