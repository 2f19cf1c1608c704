using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент диаграммы Ганта для обработки управляющей программы.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ProcessingProgramItemGanttSegment : GanttSegment
  {
    /// <summary>
    /// Результат проверки обработки.
    /// </summary>
    public MachineProgramStatus Status { get; set; }

    /// <summary>
    /// Результат проверки программы на соответствие.
    /// </summary>
    public ProgramTextCheckResult? ProgramTextCheckResult { get; set; }
  }
}
