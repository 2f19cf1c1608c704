/*
 * Mutable per-equipment report row holding total time, time per state, utilization, and downtime
 * per reason id grouped by state, with both dictionaries starting empty.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;

public class EquipmentData()
{
  public long EquipmentId { get; set; }

  public string EquipmentName { get; set; }

  public TimeSpan TotalDuration { get; set; }

  public Dictionary<ExtendedMachineStateType, TimeSpan> StateDurations { get; set; } = [];

  public double Utilization { get; set; }

  public Dictionary<MachineStateType, Dictionary<long, TimeSpan>> DowntimeReasons { get; set; } = [];

  /// <summary>
  /// Builds new dictionaries, including a new inner dictionary for each state, so later edits to
  /// the copy's maps don't reach the source row.
  /// </summary>
  protected EquipmentData(EquipmentData source)
    : this()
  {
    EquipmentId = source.EquipmentId;
    EquipmentName = source.EquipmentName;
    TotalDuration = source.TotalDuration;
    StateDurations = new Dictionary<ExtendedMachineStateType, TimeSpan>(source.StateDurations);
    Utilization = source.Utilization;
    DowntimeReasons = source.DowntimeReasons.ToDictionary(c => c.Key, c => new Dictionary<long, TimeSpan>(c.Value));
  }
}
