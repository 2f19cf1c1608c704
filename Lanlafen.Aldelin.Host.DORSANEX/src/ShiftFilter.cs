using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Фильтр для смены
  /// </summary>
  [Serializable]
  public class ShiftFilter : BasePeriodFilter
  {
    /// <summary>
    /// ID расписания
    /// </summary>
    public long ScheduleId { get; set; }
  }
}
