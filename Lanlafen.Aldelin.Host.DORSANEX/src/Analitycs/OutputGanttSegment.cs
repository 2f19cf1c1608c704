using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент выпуска для диаграммы Ганта.
  /// </summary>
  public class OutputGanttSegment : GanttSegment
  {
    /// <summary>
    /// Комментарий.
    /// </summary>
    public string? Comment { get; set; }

    /// <summary>
    /// ФИО.
    /// </summary>
    public string? Operator { get; set; }

    /// <summary>
    /// Количество.
    /// </summary>
    public QuantityModel Quantity { get; set; } = null!;
  }
}
