/*
 * Tracks in memory, per entity name, whether a clean is running and what the last result was.
 * Completing a clean stores its result and drops the running flag, and a stored result stays until
 * the next completion replaces it. The class is registered as a singleton, so requests and
 * background cleans share one state.
 */
using System.Collections.Concurrent;

namespace DORSANEX.Core.Cleaning;

internal class CleaningStatusService : ICleaningStatusService
{
    private readonly ConcurrentDictionary<string, bool> clearInProgress = new ConcurrentDictionary<string, bool>();

    private readonly ConcurrentDictionary<string, ClearResult?> clearResults =
        new ConcurrentDictionary<string, ClearResult?>();

    public void CleaningStarted(string entityName)
    {
        this.clearInProgress[entityName] = true;
    }

    public void CleaningCompleted(string entityName, ClearResult result)
    {
        this.clearResults[entityName] = result;
        this.clearInProgress.TryRemove(entityName, out _);
    }

    public bool IsClearInProgress(string entityName)
    {
        return clearInProgress.TryGetValue(entityName, out var value) && value;
    }

    public ClearResult? GetClearResult(string entityName)
    {
        if (!clearResults.TryGetValue(entityName, out var result))
        {
            return null;
        }

        return result;
    }
}
