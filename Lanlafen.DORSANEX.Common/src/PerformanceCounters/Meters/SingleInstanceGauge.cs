/*
 * Meter-backed gauge whose value lives in rawValue and is changed atomically by the increment
 * methods. The observable gauge reads it through a callback whenever the Meter is collected, so no
 * change is pushed to the instrument.
 */
using System.Diagnostics.Metrics;
using System.Threading;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

public class SingleInstanceGauge : ISingleInstancePerformanceCounter
{
    private readonly ObservableGauge<long> gauge;
    private long rawValue;

    public string Name { get; }

    public long RawValue
    {
        get => rawValue;
        set => rawValue = value;
    }

    public SingleInstanceGauge(string name, Meter meter)
    {
        Name = name;
        gauge = meter.CreateObservableGauge(name, () => RawValue);
    }

    public void Decrement()
    {
        Interlocked.Decrement(ref rawValue);
    }

    public void Increment()
    {
        Interlocked.Increment(ref rawValue);
    }

    public void IncrementBy(long value)
    {
        Interlocked.Add(ref rawValue, value);
    }

    public void RemoveInstance()
    {
    }
}
