/*
 * Picks the metrics backend. The Meters API is used when the options ask for it, on non-Windows
 * systems, when the process may not create categories, or when probing the counters throws;
 * otherwise Windows performance counters are used. Each choice is logged.
 */
using System;
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Lanlafen.DORSANEX.Common.PerformanceCounters.Meters;

namespace Lanlafen.DORSANEX.Common.PerformanceCounters;

public class PerformanceCountersRegistryFactory(IOptions<MetricsOptions> metricsOptions)
{
    private readonly MetricsOptions metricsOptions = metricsOptions.Value;

    public IPerformanceCountersRegistry Get(ILogger logger)
    {
        MeterRegistry UseMeters()
        {
            logger.LogInformation("Using Meter API");
            return new MeterRegistry(logger);
        }
        
        if (metricsOptions.UseMeters)
            return UseMeters();
        
        if (OperatingSystem.IsWindows())
        {
            try
            {
                // Probes read access first; any failure here lands in the outer catch and falls
                // back to Meters.
                PerformanceCounterCategory.GetCategories();

                // Can access PerfCounters, but some system users (e.g. NT Authority\System) will get SecurityException here
                try
                {
                    // Creating and deleting a throwaway category tests the write rights that
                    // scopes need later when they create categories.
                    const string dummyCategoryName = "DORSANEX_Dummy_Category";
                    PerformanceCounterCategory.Create(dummyCategoryName, string.Empty, PerformanceCounterCategoryType.SingleInstance, new CounterCreationDataCollection());
                    PerformanceCounterCategory.Delete(dummyCategoryName);
                }
                catch (System.Security.SecurityException)
                {
                    logger.LogWarning("Performance counters are not accessible, run DORSANEX under administrator credentials");
                    return UseMeters();
                }

                logger.LogInformation("Creating performance counters");
                return new PerformanceCountersRegistry(logger);
            }
            catch (Exception x)
            {
                // Besides read failures, this also catches non-security errors from the dummy
                // create or delete.
                logger.LogError(x, "Performance counters are corrupt: ");
                return UseMeters();
            }
        }
        else
        {
            logger.LogWarning("Performance counters are not supported on this platform");
            return UseMeters();
        }
    }
}
