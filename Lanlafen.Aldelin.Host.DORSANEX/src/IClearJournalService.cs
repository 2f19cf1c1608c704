namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalService
{
    /// <summary>
    /// Очистка журналов по параметрам. Все удалённые записи из проекта 109 тоже удалястся из DORSANEX
    /// </summary>
    /// <param name="type">Тип журнала</param>
    /// <param name="toDate">Время до которого будут удалены записи</param>
    /// <param name="maxRecordsCount">Максимальное количество записей для удаления за один запрос</param>
    public ClearResult Clear(ClearJournalType type, DateTimeOffset toDate, int? maxRecordsCount);

    /// <summary>
    /// Очистка журнала по id из Aldelin
    /// </summary>
    public ClearResult Clear(long id);
}
