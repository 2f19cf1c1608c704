#nullable enable

using System.Collections.Concurrent;

namespace Lanlafen.DORSANEX.Host.IndicatorValidation;

/// <summary>
/// Implementation of a non-blocking cache mechanism that allows thread-safe retrieval
/// and invalidation of cached values using lazy initialization.
/// </summary>
/// <typeparam name="K">The type of the keys used for caching values.</typeparam>
/// <typeparam name="V">The type of the values to be cached, which can be null.</typeparam>
public abstract class NonBlockingCache<K, V> where K : notnull
{
    /// <summary>
    /// Each key maps to a Lazy so that concurrent Get calls for the same key share one ValueFactory
    /// run; GetOrAdd may build extra Lazy instances under a race, but only the stored one is ever
    /// evaluated.
    /// </summary>
    private readonly ConcurrentDictionary<K, Lazy<V?>> cache = new();

    /// <summary>
    /// Factory method to create a value for the specified key.
    /// </summary>
    /// <param name="key">The key for which to create a value.</param>
    /// <returns>A value associated with the given key.</returns>
    protected abstract V? ValueFactory(K key);

    /// <summary>
    /// Factory method to create a lazy value holder for the specified key, which handles exceptions
    /// by removing failed entries from the cache and rethrowing the exception.
    /// </summary>
    /// <param name="key">The key for which to create the lazy value holder.</param>
    /// <returns>A Lazy instance that will compute and hold the value for the specified key when accessed.</returns>
    private Lazy<V?> EntryFactory(K key) =>
        new(() => {
                V? result;
                try {
                    result = ValueFactory(key);
                }
                catch {
                    // A failed entry is removed before rethrowing so the next Get retries instead
                    // of replaying the cached exception that ExecutionAndPublication would
                    // otherwise keep.
                    cache.TryRemove(key, out _);
                    throw;
                }

                // Null results are not kept: the entry is dropped so a later Get calls
                // ValueFactory again, although callers already holding this Lazy still see null.
                if (result is null)
                    cache.TryRemove(key, out _);

                return result;
            },
            LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Gets the value associated with the specified key. If the value does not exist in the cache, it will be
    /// computed using the value factory and then cached for future use.
    /// </summary>
    /// <param name="key">The key whose associated value is to be returned.</param>
    /// <returns>The value associated with the specified key.</returns>
    public V? Get(K key) =>
        cache.GetOrAdd(key, EntryFactory).Value;

    /// <summary>
    /// Clears the entire cache, removing all cached key-value pairs.
    /// </summary>
    /// <remarks>
    /// Use this method when you want to reset the cache state and ensure that
    /// all subsequent value accesses will trigger the value factory again.
    /// </remarks>
    public void Invalidate() =>
        cache.Clear();

    /// <summary>
    /// Invalidates the cache entry for the specified key by removing it from the cache.
    /// </summary>
    /// <param name="key">The key whose cached entry should be invalidated.</param>
    /// <remarks>
    /// Use this method when you need to remove a specific key and its associated value
    /// from the cache, ensuring that future retrievals will trigger the value factory again.
    /// </remarks>
    public void Invalidate(K key) =>
        cache.TryRemove(key, out _);

    /// <summary>
    /// Invalidates cache entries based on a specified predicate.
    /// </summary>
    /// <param name="predicate">A function that determines whether a cache entry should be invalidated,
    /// based on the key and its associated value.</param>
    /// <remarks>
    /// This method iterates through all cached entries and removes those that match the provided predicate,
    /// or any entries where the cached value is null.
    /// </remarks>
    public void Invalidate(Func<K, V?, bool> predicate) {
        // Enumerating a ConcurrentDictionary does not lock it, so entries added or removed
        // meanwhile may or may not be visited. Reading Value here forces evaluation of any pending
        // entry, which runs ValueFactory and can throw.
        foreach (var (key, lazyValue) in cache)
            if (lazyValue.Value is null || predicate(key, lazyValue.Value))
                _ = cache.TryRemove(key, out _);
    }
}
