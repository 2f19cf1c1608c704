using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент смены.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ShiftGanttSegment : GanttSegment
  {
    /// <summary>
    /// Название смены.
    /// </summary>
    public string ShiftName { get; set; } = null!;
  }
}
