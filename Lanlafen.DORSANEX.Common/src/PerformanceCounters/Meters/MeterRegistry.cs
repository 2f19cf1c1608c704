/*
 * Registry used when the .NET Meters API stands in for Windows performance counters. Each category
 * registration creates a new Meter named after the category, logs it, and hands that Meter to a
 * scope whose RegisterCounter builds the instruments.
 */
using System.Diagnostics.Metrics;
using Microsoft.Extensions.Logging;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

public class MeterRegistry(ILogger logger) : IPerformanceCountersRegistry
{
    public void Dispose()
    {
    }

    public IMultiInstanceCategoryRegistrationScope RegisterMultiInstanceCategory(string catName, string catHelp)
    {
        var meter = new Meter(catName);
        logger.LogInformation("Registered multi instance Meter {MeterName}", catName);
        return new MultiInstanceCounterRegistrationScope(meter);
    }

    public ISingleInstanceCategoryRegistrationScope RegisterSingleInstanceCategory(string catName, string catHelp)
    {
        var meter = new Meter(catName);
        logger.LogInformation("Registered single instance Meter {MeterName}", catName);
        return new SingleInstanceCounterRegistrationScope(meter);
    }
}
