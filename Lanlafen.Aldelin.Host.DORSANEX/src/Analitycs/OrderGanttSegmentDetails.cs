using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Детализация сегмента ЗАО для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OrderGanttSegmentDetails
  {
    /// <summary>
    /// Плановая длительность.
    /// </summary>
    public TimeSpan PlannedDuration { get; set; }

    /// <summary>
    /// Длительность выполнения.
    /// </summary>
    public TimeSpan ProductionDuration { get; set; }

    /// <summary>
    /// Состояние ЗАО.
    /// </summary>
    public EnumValueModel<JobStatus> Status { get; set; } = null!;

    /// <summary>
    /// Есть ошибка в длительности.
    /// </summary>
    public bool HasDurationError { get; set; }

    /// <summary>
    /// Основание.
    /// </summary>
    public DorsanexDomainObjectModel[]? OvertimeReason { get; set; }

    /// <summary>
    /// Информация для ЗНП.
    /// </summary>
    public ProductionOrderDetails? ProductionDetails { get; set; }

    /// <summary>
    /// Информация для ЗР.
    /// </summary>
    public MaintenanceOrderDetails? MaintenanceDetails { get; set; }
  }
}
