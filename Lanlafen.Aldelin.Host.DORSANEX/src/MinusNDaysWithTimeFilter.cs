using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Фильтр за день N дней назад начиная с заданного времени
  /// </summary>
  [Serializable]
  public class MinusNDaysWithTimeFilter : BasePeriodFilter
  {
    /// <summary>
    /// Sets the period type so that serialized filters always carry MinusNDaysWithTime.
    /// </summary>
    public MinusNDaysWithTimeFilter() : base()
    {
      PeriodType = FilterPeriodType.MinusNDaysWithTime;
    }

    /// <summary>
    /// Кол-во дней назад
    /// </summary>
    public int MinusNDays { get; set; }

    /// <summary>
    /// Время с начала дня
    /// </summary>
    public long MillisecondsFromDayStart { get; set; }

    /// <summary>
    /// Длительность фильтра
    /// </summary>
    public long Duration { get; set; }
  }
}
