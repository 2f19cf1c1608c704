/*
 * The counter registry is obtained once from the factory using this service's logger, and it is
 * disposed together with the service.
 */
using System;
using Microsoft.Extensions.Logging;
using Lanlafen.DORSANEX.Common;
using Lanlafen.DORSANEX.Common.PerformanceCounters;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class PerformanceCounterService : IPerformanceCounterService, IDisposable
    {
        public IPerformanceCountersRegistry Registry { get; }

        public void Dispose()
        {
            Registry.Dispose();
        }

        public PerformanceCounterService(PerformanceCountersRegistryFactory factory, ILogger<PerformanceCounterService> logger)
        {
            Registry = factory.Get(logger);
        }
    }
}
