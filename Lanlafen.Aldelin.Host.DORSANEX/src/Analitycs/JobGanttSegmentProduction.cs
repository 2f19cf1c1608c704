using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Информация для ЗНП.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class JobGanttSegmentProduction
  {
    /// <summary>
    /// Название продукции.
    /// </summary>
    public string? ProductName { get; set; } = null!;

    /// <summary>
    /// Плановое количество регуляритов.
    /// </summary>
    public decimal PlannedCount { get; set; }

    /// <summary>
    /// Фактическое количество регуляритов.
    /// </summary>
    public QuantityModel? ActualQuantity { get; set; }
  }
}
