namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Статус очиски сущностей
/// </summary>
public interface ICleaningStatusService
{
    /// <summary>
    ///     Очистка сущности была начала
    /// </summary>
    void CleaningStarted(string entityName);

    /// <summary>
    ///     Очистка сущности была заверщена
    /// </summary>
    void CleaningCompleted(string entityName, ClearResult result);

    /// <summary>
    ///     Выполняется ли в данный момент очистка сущности
    /// </summary>
    bool IsClearInProgress(string entityName);

    /// <summary>
    ///     Получить результат отчистки
    /// </summary>
    ClearResult GetClearResult(string entityName);
}
