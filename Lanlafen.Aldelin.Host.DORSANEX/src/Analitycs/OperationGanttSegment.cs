using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент операции для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OperationGanttSegment : GanttSegment
  {
    /// <summary>
    /// Ссылка на ЗНП (ЗР).
    /// </summary>
    public DorsanexDomainObjectModel? ReferenceOrder { get; set; }

    /// <summary>
    /// Ссылка на тех операцию из техпроцесса.
    /// </summary>
    public DorsanexDomainObjectModel? Operation { get; set; }

    /// <summary>
    /// Тип техпроцесса.
    /// </summary>
    public EnumValueModel<TechnologyOperationType> Type { get; set; } = null!;

    /// <summary>
    /// Интервалы действия.
    /// </summary>
    public JobRunPeriodGanttSegment[]? RunPeriods { get; set; }
  }
}
