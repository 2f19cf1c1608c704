/*
 * Creates Meter-backed single-instance counters in the scope's Meter. Item counts and the average
 * timer become SingleInstanceGauge objects that publish their current value when observed; both
 * rate types become SingleInstanceCounter objects that record each change. Dispose does nothing,
 * so counters work as soon as RegisterCounter returns.
 */
using System;
using System.Diagnostics.Metrics;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

public class SingleInstanceCounterRegistrationScope(Meter meter) : ISingleInstanceCategoryRegistrationScope
{
    public void Dispose()
    {
    }

    public ISingleInstancePerformanceCounter RegisterCounter(string name, string help, DorsanexPerformanceCounterType counterType)
    {
        ISingleInstancePerformanceCounter createdCounter;

        switch (counterType)
        {
            case DorsanexPerformanceCounterType.NumberOfItems64:
                createdCounter = new SingleInstanceGauge(name, meter);
                break;
            case DorsanexPerformanceCounterType.NumberOfItems32:
                createdCounter = new SingleInstanceGauge(name, meter);
                break;
            case DorsanexPerformanceCounterType.AverageTimer32:
                createdCounter = new SingleInstanceGauge(name, meter);
                break;
            case DorsanexPerformanceCounterType.RateOfCountsPerSecond32:
                createdCounter = new SingleInstanceCounter(name, meter);
                break;
            case DorsanexPerformanceCounterType.RateOfCountsPerSecond64:
                createdCounter = new SingleInstanceCounter(name, meter);
                break;
            default:
                // Any other counter type raises NotSupportedException named after the type.
                throw new NotSupportedException(counterType.ToString());
        }

        return createdCounter;
    }
}
