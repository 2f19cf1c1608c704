using Lanlafen.DORSANEX.Common.PerformanceCounters;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Disposing the service disposes the performance counters it holds.
/// </summary>
public interface IPerformanceCounterService : IDisposable
{
  /// <summary>
  /// Gets the registry of all perf counters, that currently exists in host.
  /// </summary>
  public IPerformanceCountersRegistry Registry { get; }
}
