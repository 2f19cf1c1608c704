/*
 * Holds one department's equipment rows and derives totals from them on each read: the average of
 * the equipment utilizations, the summed durations, and per-state durations merged across
 * equipment. Nothing is cached, so results follow the current array contents.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;

public class DepartmentData
{
  public long DepartmentId { get; init; }

  public string DepartmentName { get; init; }

  public EquipmentData[] EquipmentData { get; init; }

  public double Utilization { get; init; }

  /// <summary>
  /// Returns 0.0 for a null or empty array, because Average throws on an empty sequence.
  /// </summary>
  public double AverageUtilization =>
      EquipmentData?.Length > 0 ? EquipmentData.Average(item => item.Utilization) : 0.0;

  public TimeSpan TotalDuration =>
      EquipmentData.Sum(item => item.TotalDuration);

  public Dictionary<ExtendedMachineStateType, TimeSpan> StateDurations
  {
    get
    {
      // Seeds every enum value with zero so += never meets a missing key and unused states still
      // appear; e.g. 2h and 3h for one state on two machines give 5h.
      var durations = Enum.GetValues<ExtendedMachineStateType>().ToDictionary(state => state, state => TimeSpan.Zero);
      foreach (var item in EquipmentData)
        foreach (var i in item.StateDurations)
          durations[i.Key] += i.Value;
      return durations;
    }
  }

  protected DepartmentData(DepartmentData source)
  {
    DepartmentId = source.DepartmentId;
    DepartmentName = source.DepartmentName;
    // ToArray gives the copy its own array, but the EquipmentData objects in it are shared with
    // the source.
    EquipmentData = source.EquipmentData.ToArray();
  }

  public DepartmentData()
  {
  }
}
