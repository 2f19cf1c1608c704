namespace Lanlafen.Aldelin.Host.Base.TaskRunner;
/// <summary>
/// Counts of tasks, totalled and grouped by state.
/// </summary>
public class InformationOnTheTasks
{
  /// <summary>
  /// Количество разным шаблонов задач
  /// </summary>
  public int TemplatesCount { get; set; }
  /// <summary>
  /// Количество заданий
  /// </summary>
  public int TotalTasksCount { get; set; }
  /// <summary>
  /// Количество заданий ожидающих очереди
  /// </summary>
  public int InQueueTasksCount { get; set; }
  /// <summary>
  /// Количество выполняемых заданий
  /// </summary>
  public int RunningTasksCount { get; set; }
  /// <summary>
  /// Количество отмененных заданий
  /// </summary>
  public int CanceledTasksCount { get; set; }
  /// <summary>
  /// Количество завершенных заданий
  /// </summary>
  public int CompleteTasksCount { get; set; }
  /// <summary>
  /// Количество заданий остановленных с ошибкой
  /// </summary>
  public int ErrorTasksCount { get; set; }
}
