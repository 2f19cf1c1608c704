using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент детализации ЗАО для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class JobDetailGanttSegment : GanttSegment
  {
    /// <summary>
    /// Название работы на станке.
    /// </summary>
    public string? JobName { get; set; }

    /// <summary>
    /// Тип работы.
    /// </summary>
    public ProductionType ProductionType { get; set; }

    /// <summary>
    /// Интервалы действия ЗАО.
    /// </summary>
    public JobRunPeriodGanttSegment[]? RunPeriods { get; set; }

    /// <summary>
    /// Техпроцесс и результаты его выполнения для первой партии данного станка.
    /// </summary>
    public JobTechnologyRun? JobTechnologyRun { get; set; }
  }

  /// <summary>
  /// Техпроцесс и результаты его выполнения.
  /// </summary>
  public class JobTechnologyRun
  {
    /// <summary>
    /// Запуски операций.
    /// </summary>
    public OperationRunSegment[]? OperationRuns { get; set; }

    /// <summary>
    /// Запуски циклов.
    /// </summary>
    public CycleRunSegment[]? CycleRuns { get; set; }
  }

  /// <summary>
  /// Сегмент запуска операции для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OperationRunSegment : GanttSegment
  {
    /// <summary>
    /// Идентификатор запуска цикла для диаграммы Ганта.
    /// </summary>
    public long? CycleRunId { get; set; }

    /// <summary>
    /// Тех операция из техпроцесса.
    /// </summary>
    public TechnologyOperationDto? TechnologyOperation { get; set; }

    /// <summary>
    /// Состояние операции.
    /// </summary>
    public OperationStatus Status { get; set; }

    /// <summary>
    /// ФИО начала выполнения.
    /// </summary>
    public string? StartOperator { get; set; }

    /// <summary>
    /// ФИО окончания выполнения.
    /// </summary>
    public string? EndOperator { get; set; }

    /// <summary>
    /// Превышен интервал доли от плановой длительности операции.
    /// </summary>
    public OvertimeReasonDto? OvertimeReason { get; set; }

    /// <summary>
    /// Длительность выполнения.
    /// </summary>
    public TimeSpan ProductionDuration { get; set; }

    /// <summary>
    /// Интервалы действия операции.
    /// </summary>
    public JobRunPeriodGanttSegment[]? RunPeriods { get; set; }

    /// <summary>
    /// Слишком быстрое выполнение.
    /// </summary>
    public bool TooFast { get; set; }
  }

  /// <summary>
  /// Сегмент запуска цикла для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class CycleRunSegment : GanttSegment
  {
    /// <summary>
    /// Номер запуска цикла на данном станке.
    /// </summary>
    public int CycleNumber { get; set; }

    /// <summary>
    /// ФИО оператора, начавшего выполнение цикла.
    /// </summary>
    public string? StartOperator { get; set; }

    /// <summary>
    /// ФИО оператора, окончившего выполнение цикла.
    /// </summary>
    public string? EndOperator { get; set; }

    /// <summary>
    /// Запуски операций, вошедших в цикл.
    /// </summary>
    public OperationRunSegment[]? OperationRuns { get; set; }
  }

  /// <summary>
  /// Тех операция из техпроцесса.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class TechnologyOperationDto
  {
    /// <summary>
    /// Название.
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Длительность операции.
    /// </summary>
    public string? Duration { get; set; }

    /// <summary>
    /// Вид операции техпроцесса.
    /// </summary>
    public TechnologyOperationCategory OperationCategory { get; set; }

    /// <summary>
    /// Тип операции.
    /// </summary>
    public TechnologyOperationType OperationType { get; set; }

    /// <summary>
    /// Управляющая программа.
    /// </summary>
    public NcProgramTechnologyOperationDto? NcProgram { get; set; }
  }

  /// <summary>
  /// Управляющая программа.
  /// </summary>
  public class NcProgramTechnologyOperationDto
  {
    /// <summary>
    /// Полное название УП.
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// Версия УП.
    /// </summary>
    public int Version { get; set; }

    /// <summary>
    /// Id УП
    /// </summary>
    public long Id { get; set; }
  }

  /// <summary>
  /// Основание для превышения длительности.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OvertimeReasonDto
  {
    /// <summary>
    /// Название основания для превышения длительности.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Цвет основания для превышения длительности.
    /// </summary>
    public string? Color { get; set; }
  }
}
