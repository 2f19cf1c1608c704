/*
 * Named counter whose string indexer gives the counter for one instance.
 */
namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public interface IMultiInstancePerformanceCounter
{
    string Name { get; }
    ISingleInstancePerformanceCounter this[string instance] { get; }
}
