/*
 * Holds generated artifacts in memory until they are fetched once: Pop removes the entry, and
 * every Add first drops entries older than one minute, so unfetched artifacts expire only when
 * something else is added.
 */
using System.Collections.Concurrent;

namespace DORSANEX.Kpi.Reports;

public class ArtifactStorage
{
    private readonly ConcurrentDictionary<Guid, (string Filename, byte[] Content, DateTimeOffset Time)> files = new();

    public void Add(Guid fileGuid, string filename, byte[] result)
    {
        CleanUndemandedFiles();

        // If the guid is already present, the existing entry stays.
        files.TryAdd(fileGuid, (filename, result, DateTimeOffset.Now));
    }

    private void CleanUndemandedFiles()
    {
        var now = DateTimeOffset.Now;
        foreach (var file in files)
        {
            if (now - file.Value.Time > TimeSpan.FromMinutes(1))
                files.TryRemove(file.Key, out _);
        }
    }

    public (string Filename, byte[] Content)? Pop(Guid id)
    {
        return files.TryRemove(id, out var result) ? (result.Filename, result.Content) : null;
    }
}
