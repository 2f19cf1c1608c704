namespace DORSANEX.Core.Cleaning;

/// <summary>
///     Чистильщик сущностей
/// </summary>
public interface IServiceCleaner
{
    /// <summary>
    ///     Очистить сущность по названию
    /// </summary>
    /// <param name="entityName">Название сущности</param>
    /// <param name="toDate">Конечная дата</param>
    /// <param name="maxRecordsCount">Максимально допустимое количество</param>
    /// <returns>Количество удаленных записей</returns>
    int Clear(string entityName, DateTimeOffset toDate, int? maxRecordsCount);

    /// <summary>
    ///     Получить настройки
    /// </summary>
    /// <returns>Список настроек</returns>
    DefaultClearSetting[] GetDefaultSettings();

    /// <summary>
    ///     Получить локализованное имя сущности
    /// </summary>
    /// <param name="entityName">Название сущности</param>
    string GetLocalizedName(string entityName);
}
