/*
 * Holds two shared thread-safe maps keyed by journal type: whether a clearing is running for that
 * type, and the last clearing result for that type.
 */
using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX;

internal class ClearJournalStatusService : IClearJournalStatusService
{
    public ConcurrentDictionary<ClearJournalType, bool> ClearInProgress { get; } = new ConcurrentDictionary<ClearJournalType, bool>();
    public ConcurrentDictionary<ClearJournalType, ClearResult> ClearResults { get; } = new ConcurrentDictionary<ClearJournalType, ClearResult>();
}
