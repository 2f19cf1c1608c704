using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент статуса сервера.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class ServerStatusGanttSegment : GanttSegment
  {
    /// <summary>
    /// Статус сервера.
    /// </summary>
    public EnumValueModel<ServerStatusType> Status { get; set; }
  }
}
