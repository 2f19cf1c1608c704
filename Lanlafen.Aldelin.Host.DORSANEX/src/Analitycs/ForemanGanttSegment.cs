using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент мастера для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ForemanGanttSegment : GanttSegment
  {
    /// <summary>
    /// ФИО.
    /// </summary>
    public string? UserName { get; set; }
  }
}
