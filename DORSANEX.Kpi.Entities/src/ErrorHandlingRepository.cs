/*
 * Wraps a repository that both reads and writes KPI intervals, sending each of its four operations
 * through the given policy's ExecuteAsync. It then blocks the caller until the returned task
 * finishes, so callers keep a synchronous API.
 */
using System;
using DORSANEX.Kpi.Configuration;
using DORSANEX.Kpi.Runtime;
using DORSANEX.Kpi.Runtime.ErrorHandling;

namespace DORSANEX.Kpi.Entities;

/// <summary>
/// The wrapped repository must implement both interfaces so that one instance can serve every
/// delegated call.
/// </summary>
public class ErrorHandlingRepository<T>(T wrappedRepository, RetryPolicy<bool> policy) : IKpiRepository, IRepositoryWriter
  where T : IKpiRepository, IRepositoryWriter

{
  public void Append(IntervalsCollection value, Interval<double>[] intervals)
  {
    // Wait blocks the calling thread, and an exception from the task reaches the caller wrapped in
    // an AggregateException.
    policy.ExecuteAsync(() =>
    {
      wrappedRepository.Append(value, intervals);
    }).Wait();
  }

  public Interval<double>[] GetDerivedValue(KpiConfigurationIdentityMapper mapper, KpiConfiguration kpiConfiguration, IntervalsCollection intervals,
    string derivedValueName, long equipmentId, Range<DateTimeOffset> range, bool valuesRequired)
  {
    // Result blocks in the same way and returns the value that the policy's task completes with.
    return policy.ExecuteAsync(() =>
    {
      return wrappedRepository.GetDerivedValue(mapper, kpiConfiguration, intervals, derivedValueName, equipmentId, range, valuesRequired);
    }).Result;
  }

  public Interval<double>[] Load(KpiConfigurationIdentityMapper mapper, KpiConfiguration configuration, IntervalsCollection basicValue, BasicValueConfiguration value,
    Id equipmentId, Range<DateTimeOffset> range, bool valuesRequired)
  {
    return policy.ExecuteAsync(() =>
      {
        return wrappedRepository.Load(mapper, configuration, basicValue, value, equipmentId, range, valuesRequired);
      }).Result;
  }

  public void Rewrite(long configurationId, KpiConfiguration configuration, string name, IntervalsCollection value, Id equipmentId)
  {
    policy.ExecuteAsync(() =>
    {
      wrappedRepository.Rewrite(configurationId, configuration, name, value, equipmentId);
    }).Wait();
  }
}
