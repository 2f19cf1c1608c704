/*
 * Keeps upload sets keyed by session Guid in a concurrent dictionary, so requests on different
 * threads can share them. The indexer getter returns null for an unknown key instead of throwing,
 * and the setter adds or replaces the entry.
 */
using System.Collections.Concurrent;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ControlProgramUploadCacheService : IControlProgramUploadCacheService
{
    private readonly ConcurrentDictionary<Guid, UploadDataSet> _cache = [];
        
    public IEnumerable<Guid> Keys => _cache.Keys;
    public int Count => _cache.Count();
        
    public UploadDataSet this[Guid key]
    {
        get => _cache.TryGetValue(key, out var value) ? value : null;
        set => _cache[key] = value;
    }
        
    public bool TryAdd(Guid key, UploadDataSet value) => _cache.TryAdd(key, value);
    public bool TryGetValue(Guid key, out UploadDataSet value) => _cache.TryGetValue(key, out value);
    public bool TryRemove(Guid key, out UploadDataSet value) => _cache.TryRemove(key, out value);
    public bool ContainsKey(Guid sessionId) => _cache.ContainsKey(sessionId);
}
