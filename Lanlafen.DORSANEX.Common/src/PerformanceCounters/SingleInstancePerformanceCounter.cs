/*
 * Wraps one writable Windows performance counter that Initialize opens later. Until then, or if
 * opening failed, counter is null: every operation does nothing and RawValue reads 0.
 */
using System;
using System.Diagnostics;
using System.Runtime.Versioning;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

[SupportedOSPlatform("windows")]
public class SingleInstancePerformanceCounter : ISingleInstancePerformanceCounter
{
    private PerformanceCounter counter;
    private readonly string name;

    public string Name => name;

    public long RawValue
    {
        get => counter?.RawValue ?? 0;
        set
        {
            if (counter != null)
                counter.RawValue = value;
        }
    }

    internal SingleInstancePerformanceCounter(string name)
    {
        this.name = name;
    }

    public void Decrement()
    {
        counter?.Decrement();
    }

    public void IncrementBy(long value)
    {
        counter?.IncrementBy(value);
    }

    public void Increment()
    {
        counter?.Increment();
    }

    public void RemoveInstance()
    {
        counter?.RemoveInstance();
    }

    public void Initialize(string catName, string instance)
    {
        try
        {
            // The last argument, false, opens the counter as writable, which Increment and the
            // RawValue setter require; any exception is swallowed and leaves counter null.
            counter = new PerformanceCounter(catName, name, instance, false);
        }
        catch (Exception)
        {
        }
    }
}
