/*
 * One counter instance: read or set its 64-bit raw value, step it up or down, or remove the
 * instance.
 */
using System;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public interface ISingleInstancePerformanceCounter
{
    String Name { get; }
    Int64 RawValue { get; set; }

    void Decrement();
    void IncrementBy(Int64 value);
    void Increment();
    void RemoveInstance();
}
