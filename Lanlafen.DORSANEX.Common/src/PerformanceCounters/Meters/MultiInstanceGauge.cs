/*
 * Multi-instance gauge on Meters. Each instance name maps to one SingleInstanceGauge, cached after
 * the first lookup and named as the counter name plus the instance in brackets.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Metrics;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

public class MultiInstanceGauge(string name, Meter meter) : IMultiInstancePerformanceCounter
{
    private readonly ConcurrentDictionary<string, SingleInstanceGauge> dic = new();

    public string Name { get; } = name;

    public ISingleInstancePerformanceCounter this[string instance] =>
        dic.GetOrAdd(instance, newInstName => new(Name + $" [{newInstName}]", meter));
}
