/*
 * Creates Meter-backed multi-instance counters in the scope's Meter and chooses the instrument
 * from the counter type. Item counts and the average timer become gauges that report a current
 * value; the two rate types become counters that record increments. Dispose does nothing, so no
 * completion step is needed.
 */
using System;
using System.Diagnostics.Metrics;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

public class MultiInstanceCounterRegistrationScope(Meter meter) : IMultiInstanceCategoryRegistrationScope
{
    public void Dispose()
    {
    }

    public IMultiInstancePerformanceCounter RegisterCounter(string name, string help, DorsanexPerformanceCounterType counterType)
    {
        IMultiInstancePerformanceCounter createdCounter;

        switch (counterType)
        {
            case DorsanexPerformanceCounterType.NumberOfItems32:
                createdCounter = new MultiInstanceGauge(name, meter);
                break;
            case DorsanexPerformanceCounterType.NumberOfItems64:
                createdCounter = new MultiInstanceGauge(name, meter);
                break;
            case DorsanexPerformanceCounterType.RateOfCountsPerSecond64:
                createdCounter = new MultiInstanceCounter(name, meter);
                break;
            case DorsanexPerformanceCounterType.RateOfCountsPerSecond32:
                createdCounter = new MultiInstanceCounter(name, meter);
                break;
            case DorsanexPerformanceCounterType.AverageTimer32:
                createdCounter = new MultiInstanceGauge(name, meter);
                break;
            default:
                // Any other counter type is rejected, with the type's name as the message.
                throw new NotSupportedException(counterType.ToString());
        }

        return createdCounter;
    }
}
