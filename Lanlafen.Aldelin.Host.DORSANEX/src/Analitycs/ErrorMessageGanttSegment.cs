using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент сообщения об ошибки станка для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ErrorMessageGanttSegment : GanttSegment
  {
    /// <summary>
    /// Тип сообщения.
    /// </summary>
    public MachineMessageType Type { get; set; }

    /// <summary>
    /// Текст сообщения.
    /// </summary>
    public string Text { get; set; } = null!;
  }
}
