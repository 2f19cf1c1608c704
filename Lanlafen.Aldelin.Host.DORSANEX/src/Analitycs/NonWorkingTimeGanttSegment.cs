using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент неурочного времени.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class NonWorkingTimeGanttSegment : GanttSegment
  {
  }
}
