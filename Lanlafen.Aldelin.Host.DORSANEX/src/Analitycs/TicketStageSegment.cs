using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент этапа заявки для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class TicketStageSegment : GanttSegment
  {
    /// <summary>
    /// ФИО исполнителя.
    /// </summary>
    public string? UserName { get; set; }

    /// <summary>
    /// Исполнитель.
    /// </summary>
    public string? ExecutorName { get; set; }

    /// <summary>
    /// Тип этапа.
    /// </summary>
    public TicketStageType StageType { get; set; }
  }
}
