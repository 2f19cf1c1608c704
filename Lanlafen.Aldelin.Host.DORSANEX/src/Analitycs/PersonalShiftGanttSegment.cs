using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент личной смены работника для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class PersonalShiftGanttSegment : GanttSegment
  {
    /// <summary>
    /// Логин или ФИО работника.
    /// </summary>
    public string? EmployeeName { get; set; }
  }
}
