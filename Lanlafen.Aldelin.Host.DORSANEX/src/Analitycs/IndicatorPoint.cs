using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Точка для диаграммы Ганта режима работы станка.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class IndicatorPoint
  {
    /// <summary>
    /// Время
    /// </summary>
    public DateTimeOffset Time { get; set; }

    /// <summary>
    /// Значение
    /// </summary>
    public double Value { get; set; }

    /// <summary>
    /// Тип датчика
    /// </summary>
    public IndicatorDataType Type { get; set; }
  }

  /// <summary>
  /// Точка строкового значения для диаграммы Ганта режима работы станка.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class IndicatorStringPoint : IndicatorPoint
  {
    /// <summary>
    /// Строковое значение
    /// </summary>
    public string? Text { get; set; }
  }
}
