using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация о станке, которая отображается при наведении на станок или перед открытием вида Оборудование-Состояние.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class WorkCenterSummaryProcessingProgram : GanttSegment
  {
    /// <summary>
    /// Главная программа станка.
    /// </summary>
    public string? MainProgram { get; set; }

    /// <summary>
    /// Идентификатор записи обработки, которая заканчивается операцией или продолжается после нее.
    /// </summary>
    public long ProcessingProgramRecordId { get; set; }

    /// <summary>
    /// Статус операции.
    /// </summary>
    public MachineProgramStatus Status { get; set; }

    /// <summary>
    /// Результат проверки программы на соответствие.
    /// </summary>
    public ProgramTextCheckResult? ProgramTextCheckResult { get; set; }    
  }
}
