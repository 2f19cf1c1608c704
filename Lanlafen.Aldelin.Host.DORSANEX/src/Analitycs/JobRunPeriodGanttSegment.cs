using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент интервалов действия ЗАО для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class JobRunPeriodGanttSegment : GanttSegment
  {
    /// <summary>
    /// Оператор начала действия.
    /// </summary>
    public string? StartOperator { get; set; }

    /// <summary>
    /// Оператор окончания действия.
    /// </summary>
    public string? EndOperator { get; set; }

    /// <summary>
    /// Состояние действия.
    /// </summary>
    public RunPeriodStatus Status { get; set; }

    /// <summary>
    /// Причина приостановки выполнения.
    /// </summary>
    public OperationSuspendReasonDto? SuspendReason { get; set; }
  }
}
