/*
 * Handle for one counter in a Windows multi-instance category. For each instance name, a
 * SingleInstancePerformanceCounter bound to the category, counter name and instance is created and
 * cached. If that binding fails, the cached counter stays inactive and its operations do nothing.
 */
using System.Collections.Concurrent;
using System.Runtime.Versioning;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

[SupportedOSPlatform("windows")]
public class MultiInstancePerformanceCounter : IMultiInstancePerformanceCounter
{
    private readonly ConcurrentDictionary<string, SingleInstancePerformanceCounter> counters = new();
    private readonly string catName;

    public string Name { get; }

    public ISingleInstancePerformanceCounter this[string instance] => counters.GetOrAdd(instance, newInstanceName =>
    {
        var newCounter = new SingleInstancePerformanceCounter(Name);
        newCounter.Initialize(catName, instance);

        return newCounter;
    });

    internal MultiInstancePerformanceCounter(string categoryName, string name)
    {
        catName = categoryName;
        Name = name;
    }
}
