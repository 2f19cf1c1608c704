using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент режимов работы станка для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class MachineModeGanttSegment : GanttSegment
  {
    /// <summary>
    /// Режим работы станка.
    /// </summary>
    public MachineMode Mode { get; set; }
  }
}
