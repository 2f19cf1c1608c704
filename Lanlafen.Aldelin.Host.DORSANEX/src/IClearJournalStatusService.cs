using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IClearJournalStatusService
{
    /// <summary>
    /// Статус выполнения очистки
    /// </summary>
    ConcurrentDictionary<ClearJournalType, bool> ClearInProgress { get; }

    /// <summary>
    /// Результаты выполнения очистки
    /// </summary>
    ConcurrentDictionary<ClearJournalType, ClearResult> ClearResults { get; }
}
