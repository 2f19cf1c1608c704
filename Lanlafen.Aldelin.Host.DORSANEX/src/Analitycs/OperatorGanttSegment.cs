using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент оператора для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class OperatorGanttSegment : GanttSegment
  {
    /// <summary>
    /// ФИО.
    /// </summary>
    public string? UserName { get; set; }
  }
}
