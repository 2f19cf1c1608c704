namespace Lanlafen.Aldelin.Host.Base.TaskRunner;

/// <summary>
///     Перечисление состояний задачи.
/// </summary>
public enum TaskStatus
{
    /// <summary>
    ///     Новая задача.
    /// </summary>
    New,

    /// <summary>
    ///     Задача стоит в очереди на исполнение. Может быть остановлена.
    /// </summary>
    InQueue,

    /// <summary>
    ///     Задача выполняется.
    /// </summary>
    Running,

    /// <summary>
    ///     Задача успешно выполнена (выполнена без ошибок).
    /// </summary>
    Completed,

    /// <summary>
    ///     Задача остановлена пользователем. Результат работы задачи при этом будет не определенным.
    /// </summary>
    Canceled,

    /// <summary>
    ///     Задача завершена с ошибкой.
    /// </summary>
    Error
}

/// <summary>
///     Модель состояния задачи.
/// </summary>
public class TaskStatusModel
{
    /// <summary>
    /// Holds the status as an int, while TaskHelper.GetTaskStatuses hands out the same enum values
    /// as long Ids, New being 0 and Error 5.
    /// </summary>
    public int Id { get; set; }

    public string Name { get; set; }

    public string LocalizeName { get; set; }
}
