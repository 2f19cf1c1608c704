using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Заказ аренды.
  /// </summary>
  /// <remarks>
  /// Ссылки на сервиса заказов.
  /// </remarks>
  [JsonExcludeTypeInfo]
  public class JobGanttSegment : GanttSegment
  {
    /// <summary>
    /// Фактическое начало.
    /// </summary>
    public DateTimeOffset? ActualStart { get; set; }

    /// <summary>
    /// Фактическое окончание.
    /// </summary>
    public DateTimeOffset? ActualEnd { get; set; }

    /// <summary>
    /// Скорректированное начало.
    /// </summary>
    public DateTimeOffset? AdjustedStart { get; set; }

    /// <summary>
    /// Скорректированное окончание.
    /// </summary>
    public DateTimeOffset? AdjustedEnd { get; set; }

    /// <summary>
    /// Название работы на станке.
    /// </summary>
    public string? JobName { get; set; }

    /// <summary>
    /// Тип работы.
    /// </summary>
    public ProductionType ProductionType { get; set; }

    /// <summary>
    /// Состояние заказа аренды.
    /// </summary>
    public JobStatus Status { get; set; }

    /// <summary>
    /// Дополнительное состояние заказа аренды.
    /// </summary>
    public SecondaryJobStatus SecondaryStatus { get; set; }

    /// <summary>
    /// Информация для ЗНП.
    /// </summary>
    public JobGanttSegmentProduction? Production { get; set; }

    /// <summary>
    /// Информация для ЗР.
    /// </summary>
    public JobGanttSegmentMaintenance? Maintenance { get; set; }
  }
}
