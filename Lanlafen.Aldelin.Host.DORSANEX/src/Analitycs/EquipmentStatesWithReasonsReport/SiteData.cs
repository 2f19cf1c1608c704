/*
 * Site-level aggregate over its departments, derived on each read the same way departments derive
 * from equipment: averaged department utilizations, summed durations, and merged per-state
 * durations.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;

public class SiteData
{
  public long SiteId { get; init; }

  public string SiteName { get; init; }

  public DepartmentData[] DepartmentData { get; init; }

  public double Utilization { get; set; }

  /// <summary>
  /// Averages each department's stored Utilization, not its AverageUtilization; gives 0.0 when
  /// there are no departments.
  /// </summary>
  public double AverageUtilization =>
      DepartmentData?.Length > 0 ? DepartmentData.Average(item => item.Utilization) : 0.0;

  public TimeSpan TotalDuration =>
      DepartmentData.Sum(item => item.TotalDuration);

  public Dictionary<ExtendedMachineStateType, TimeSpan> StateDurations
  {
    get
    {
      // All states start at zero so each key exists before adding.
      var durations = Enum.GetValues<ExtendedMachineStateType>().ToDictionary(stateType => stateType, stateType => TimeSpan.Zero);
      foreach (var item in DepartmentData)
        foreach (var i in item.StateDurations)
          durations[i.Key] += i.Value;
      return durations;
    }
  }
}
