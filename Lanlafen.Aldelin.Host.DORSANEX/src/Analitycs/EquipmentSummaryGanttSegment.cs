using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Блок для диаграммы Ганта, который содержит информацию для группировки
  /// станков по смене,виду работ,подразделению,направлению.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class EquipmentSummaryGanttSegment : GanttSegment
  {
    /// <summary>
    /// Идентификатор оборудования.
    /// </summary>
    public long EquipmentId { get; set; }

    /// <summary>
    /// Тип станочного состояния.
    /// </summary>
    public MachineStateType MachineStateType { get; set; }

    /// <summary>
    /// Информация о должностях выставивших состояния активности по станку.
    /// </summary>
    public EquipmentSummaryDowntimeInfo DowntimeInfo { get; set; }
  }
}
