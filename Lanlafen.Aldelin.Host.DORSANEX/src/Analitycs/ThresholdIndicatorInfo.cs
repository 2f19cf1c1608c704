using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Данные показателя порогового типа для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ThresholdIndicatorInfo
  {
    /// <summary>
    /// Идентификатор показателя.
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Цвет показателя.
    /// </summary>
    public string? Color { get; set; }

    /// <summary>
    /// Название индикатора.
    /// </summary>
    public string? Name { get; set; }
  }
}
