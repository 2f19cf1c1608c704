/*
 * Groups string constants naming event and record kinds. Each value matches its constant's name
 * exactly, so nameof on a constant gives the same text.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ClearEntity
{
  /// <summary>
  /// These are the event-kind names. Const values are compiled into the calling assemblies, so
  /// changing a string here requires rebuilding every assembly that uses it.
  /// </summary>
  public const string MachineStatisticsEvent = "MachineStatisticsEvent";
  public const string NCProgramEvent = "NCProgramEvent";
  public const string NCSubProgramEvent = "NCSubProgramEvent";
  public const string MessageEvent = "MessageEvent";

  /// <summary>
  /// These are the record-kind names, and every one of them ends in Record.
  /// </summary>
  public const string ControlProgramEventRecord = "ControlProgramEventRecord";
  public const string DownloadProgramRecord = "DownloadProgramRecord";
  public const string DownloadSubProgramRecord = "DownloadSubProgramRecord";
  public const string EquipmentStateRecord = "EquipmentStateRecord";
  public const string EquipmentSwitchedOffStatisticRecord = "EquipmentSwitchedOffStatisticRecord";
  public const string MachineModeRecord = "MachineModeRecord";
  public const string MachineStateRecord = "MachineStateRecord";
  public const string ProcessingProgramRecord = "ProcessingProgramRecord";
  public const string ProductionConfirmRecord = "ProductionConfirmRecord";
  public const string ServerStatusRecord = "ServerStatusRecord";
  public const string SignalRecord = "SignalRecord";
  public const string SubProgramRecord = "SubProgramRecord";
  public const string IndicatorValidationRecord = "IndicatorValidationRecord";
}
