using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Фильтр по простому периоду: сегодня, вчера, текущая неделя, текущий месяц.
  /// </summary>
  [Serializable]
  public class SimplePeriodFilter : BasePeriodFilter
  {
  }
}
