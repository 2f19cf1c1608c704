using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент подпрограммы для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class SubprogramGanttSegment : GanttSegment
  {
    /// <summary>
    /// Имя управляющей программы.
    /// </summary>
    public string Name { get; set; } = null!;
  }
}
