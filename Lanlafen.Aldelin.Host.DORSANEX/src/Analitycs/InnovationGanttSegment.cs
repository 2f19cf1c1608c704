using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент заблокирования из задания для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class InnovationGanttSegment : GanttSegment
  {
    /// <summary>
    /// Идентификатор оборудования.
    /// </summary>
    public long EquipmentId { get; set; }

    /// <summary>
    /// Причина блокировки.
    /// </summary>
    public string? Cause { get; set; }
  }
}
