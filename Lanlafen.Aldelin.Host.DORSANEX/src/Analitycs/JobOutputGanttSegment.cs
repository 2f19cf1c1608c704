using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент выпуска ЗАО или цикла для диаграммы Ганта.
  /// </summary>
  public class JobOutputGanttSegment : OutputGanttSegment
  {
    /// <summary>
    /// Идентификатор заказа аренды.
    /// </summary>
    public long JobId { get; set; }

    /// <summary>
    /// Номер заказа аренды,
    /// </summary>
    public string? JobOrder { get; set; }
  }
}
