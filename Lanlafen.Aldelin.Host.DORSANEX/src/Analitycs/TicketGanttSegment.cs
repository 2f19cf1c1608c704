using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
  /// <summary>
  /// Сегмент заявки для диаграммы Ганта.
  /// </summary>
  [JsonExcludeTypeInfo]
  public class TicketGanttSegment : GanttSegment
  {
    /// <summary>
    /// Группа.
    /// </summary>
    public string? Group { get; set; }

    /// <summary>
    /// Источник.
    /// </summary>
    public string? Source { get; set; }

    /// <summary>
    /// Тип.
    /// </summary>
    public string? Type { get; set; }

    /// <summary>
    /// Должность автора.
    /// </summary>
    public string? Author { get; set; }

    /// <summary>
    /// Исполнитель.
    /// </summary>
    public string? Executor { get; set; }

    /// <summary>
    /// Текущий этап.
    /// </summary>
    public TicketStageType CurrentStageType { get; set; }

    /// <summary>
    /// Список этапов.
    /// </summary>
    public IEnumerable<TicketStageSegment>? Stages { get; set; }
  }
}
