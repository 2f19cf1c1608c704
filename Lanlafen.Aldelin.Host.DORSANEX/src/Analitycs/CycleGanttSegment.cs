using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент цикла для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class CycleGanttSegment : GanttSegment
  {
    /// <summary>
    /// Ссылка на ЗНП (ЗР).
    /// </summary>
    public DorsanexDomainObjectModel? ReferenceOrder { get; set; }

    /// <summary>
    /// Плановая длительность.
    /// </summary>
    public TimeSpan PlannedDuration { get; set; }

    /// <summary>
    /// Состояние операции.
    /// </summary>
    public EnumValueModel<OperationStatus> Status { get; set; } = null!;

    /// <summary>
    /// Ссылка на запуск цикла.
    /// </summary>
    public DorsanexDomainObjectModel? Cycle { get; set; }

    /// <summary>
    /// Есть ошибка в длительности.
    /// </summary>
    public bool HasDurationError { get; set; }
  }
}
