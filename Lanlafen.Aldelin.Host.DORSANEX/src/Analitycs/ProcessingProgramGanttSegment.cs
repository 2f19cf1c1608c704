using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент диаграммы Ганта управляющих программ за смену.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ProcessingProgramGanttSegment : GanttSegment
  {
    /// <summary>
    /// Главная программа станка
    /// </summary>
    public string? MainProgram { get; set; }

    /// <summary>
    /// Название выпускаемой продукции, связанной с переключением на управляющую программу.
    /// </summary>
    public string? ProductName { get; set; }

    /// <summary>
    /// Код продукта; идентификатор, присвоенный различным продуктам компании или типам
    /// оборудования при отслеживании продукции по категориям.
    /// </summary>
    public string? ProductCode { get; set; }

    /// <summary>
    /// Подходящие версии управляющих программм.
    /// </summary>
    public SuitableControlProgramVersionInfo[]? SuitableControlProgramVersions { get; set; }

    /// <summary>
    /// Результат проверки управляющей программы.
    /// </summary>
    public MachineProgramStatus? FinalStatus { get; set; }

    /// <summary>
    /// Список обработок.
    /// </summary>
    public IReadOnlyList<ProcessingProgramItemGanttSegment>? Items { get; set; }
  }
}
