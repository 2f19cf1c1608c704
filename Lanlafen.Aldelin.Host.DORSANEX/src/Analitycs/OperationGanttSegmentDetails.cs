using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Детализация сегмента операции для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OperationGanttSegmentDetails
  {
    /// <summary>
    /// Состояние операции.
    /// </summary>
    public EnumValueModel<OperationStatus> Status { get; set; } = null!;

    /// <summary>
    /// Тип операции.
    /// </summary>
    public string? OperationType { get; set; }

    /// <summary>
    /// Плановая длительность операции.
    /// </summary>
    public TimeSpan PlannedDuration { get; set; }

    /// <summary>
    /// Длительность выполнения.
    /// </summary>
    public TimeSpan ProductionDuration { get; set; }

    /// <summary>
    /// Является ли является циклом.
    /// </summary>
    public bool IsCycle { get; set; }

    /// <summary>
    /// Является ли первой операцией цикла.
    /// </summary>
    public bool IsFirstInCycle { get; set; }

    /// <summary>
    /// Является ли последней операцией цикла.
    /// </summary>
    public bool IsLastInCycle { get; set; }

    /// <summary>
    /// Цикл выполнения операции.
    /// </summary>
    public DorsanexDomainObjectModel? Cycle { get; set; }

    /// <summary>
    /// Есть ошибка в длительности.
    /// </summary>
    public bool HasDurationError { get; set; }

    /// <summary>
    /// Основание для превышения длительности.
    /// </summary>
    public DorsanexDomainObjectModel? OvertimeReason { get; set; }

    /// <summary>
    /// Специальные данные.
    /// </summary>
    /// <remarks>
    /// Имеет определенную структуру, зависит от типа операции.
    /// </remarks>
    public object? SpecialData { get; set; }

    /// <summary>
    /// Причина приостановки выполнения операции.
    /// </summary>
    public DorsanexDomainObjectModel? SuspendReason { get; set; }
  }
}
