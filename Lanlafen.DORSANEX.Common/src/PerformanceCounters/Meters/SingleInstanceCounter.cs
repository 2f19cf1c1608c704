/*
 * Meter-backed counter that keeps a running total in rawValue and records each change on a
 * Counter<long>.
 */
using System.Diagnostics.Metrics;
using System.Threading;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

public class SingleInstanceCounter : ISingleInstancePerformanceCounter
{
    private readonly Counter<long> counter;
    private long rawValue;

    public string Name { get; }

    public long RawValue
    {
        get => rawValue;
        // Setting the value changes only the local total; nothing is recorded on the instrument.
        set => rawValue = value;
    }

    public SingleInstanceCounter(string name, Meter meter)
    {
        Name = name;
        counter = meter.CreateCounter<long>(name);
    }

    public void Decrement()
    {
        Interlocked.Decrement(ref rawValue);
        counter.Add(-1);
    }

    public void Increment()
    {
        Interlocked.Increment(ref rawValue);
        counter.Add(1);
    }

    public void IncrementBy(long value)
    {
        Interlocked.Add(ref rawValue, value);
        // Records the amount as that many steps of 1, so IncrementBy(3) adds 1 three times. For
        // zero or a negative amount the loop does not run, and only rawValue changes.
        for (var i = 0; i < value; i++)
            counter.Add(1);
    }

    public void RemoveInstance()
    {
    }
}
