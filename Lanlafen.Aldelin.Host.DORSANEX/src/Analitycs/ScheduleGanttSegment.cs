using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент графика.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ScheduleGanttSegment : GanttSegment
  {
    /// <summary>
    /// Идентификатор смены из справ.
    /// </summary>
    public long? ShiftNameId { get; set; }

    /// <summary>
    /// Идентификатор перерыва из справ.
    /// </summary>
    public long? BreakNameId { get; set; }
  }
}
