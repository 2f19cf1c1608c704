using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент обслуживания из задания для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class MaintenanceGanttSegment : GanttSegment
  {
    /// <summary>
    /// Идентификатор оборудования.
    /// </summary>
    public long EquipmentId { get; set; }

    /// <summary>
    /// Тип обслуживания.
    /// </summary>
    public MaintenanceType Type { get; set; }

    /// <summary>
    /// Причина.
    /// </summary>
    public string? Cause { get; set; }
  }
}
