using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент наладки из задания для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class AdjustmentGanttSegment : GanttSegment
  {
    /// <summary>
    /// Идентификатор оборудования.
    /// </summary>
    public long EquipmentId { get; set; }
  }
}
