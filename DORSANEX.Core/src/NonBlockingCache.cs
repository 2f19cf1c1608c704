/*
 * Caches one lazily computed value per key, with subclasses supplying ValueFactory. Concurrent Get
 * calls for the same key share one Lazy, so the factory runs once per entry.
 */
using System.Collections.Concurrent;
using System.Threading;

namespace DORSANEX.Core;

public abstract class NonBlockingCache<K, V>
{
    private readonly ConcurrentDictionary<K, Lazy<V>> cache = new();
    protected abstract V ValueFactory(K key);
    private Lazy<V> EntryFactory(K key) => new(() =>
    {
        V value;
        try
        {
            value = ValueFactory(key);
        }
        catch
        {
            // A failing or null result removes the entry so the next Get retries, while the
            // current caller still gets the exception or the null.
            _ = cache.TryRemove(key, out _);
            throw;
        }

        if (value is null)
        {
            _ = cache.TryRemove(key, out _);
        }
        return value;
    }, LazyThreadSafetyMode.ExecutionAndPublication);
    public V Get(K key) => cache.GetOrAdd(key, EntryFactory).Value;
    public void Invalidate() => cache.Clear();
    public void Invalidate(K key)
    {
        _ = cache.TryRemove(key, out _);
    }
    public void Invalidate(Func<K, V, bool> predicate)
    {
        foreach (var (key, value) in cache)
        {
            if (value.Value is null || predicate(key, value.Value))
            {
                _ = cache.TryRemove(key, out _);
            }
        }
    }
}
