using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Фильтр для последних N дней/часов/минут
  /// </summary>
  [Serializable]
  public class LastNFilter : BasePeriodFilter
  {
    /// <summary>
    /// Количество дней/часов/минут
    /// </summary>
    public int IntervalsCount { get; set; }
  }
}
