using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент ЗАО для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OrderGanttSegment : GanttSegment
  {
    /// <summary>
    /// Тип ЗАО.
    /// </summary>
    public ProductionType ProductionType { get; set; }

    /// <summary>
    /// Ссылка на ЗНП (ЗР).
    /// </summary>
    public DorsanexDomainObjectModel? ReferenceOrder { get; set; }

    /// <summary>
    /// Состояние ЗАО.
    /// </summary>
    public EnumValueModel<JobStatus> Status { get; set; } = null!;

    /// <summary>
    /// Интервалы действия.
    /// </summary>
    public IEnumerable<JobRunPeriodGanttSegment>? RunPeriods { get; set; }
  }
}
