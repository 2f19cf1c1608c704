/*
 * Keeps, for each driver and driver state, the set of field names last reported, in IMemoryCache
 * with a one-hour sliding expiration. Next to each driver's field sets it keeps an index entry
 * listing their cache keys, so InvalidateDriver can remove all of a driver's sets at once.
 * AddOrUpdate registers the key in the index before it stores the set, and Get touches the index
 * so its sliding expiration stays alive while the sets are read. Empty GUIDs are ignored
 * throughout, and reads then return a shared empty set.
 */
namespace DORSANEX.Core.Services;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;

public class DriverStateFieldsRegistry : IDriverStateFieldsRegistry
{
    private static readonly MemoryCacheEntryOptions memoryCacheEntryOptions = new MemoryCacheEntryOptions
    {
        SlidingExpiration = TimeSpan.FromHours(1)
    };
    /// <summary>
    /// This set is shared and handed to callers on every miss, so it must stay empty.
    /// </summary>
    private static readonly HashSet<string> emptyFieldSet = [];

    private readonly IMemoryCache memoryCache;

    public DriverStateFieldsRegistry(IMemoryCache memoryCache) =>
        this.memoryCache = memoryCache ?? throw new ArgumentNullException(nameof(memoryCache));

    public void AddOrUpdate(Guid driverIdentifier, Guid driverStateIdentifier, IEnumerable<string> fieldNames)
    {
        if (driverIdentifier == Guid.Empty || driverStateIdentifier == Guid.Empty)
            return;

        var key = BuildFieldSetKey(driverIdentifier, driverStateIdentifier);
        AddToDriverIndex(driverIdentifier, key);

        // Blank names are dropped and matching ignores case, so "Speed" and "speed" count as one
        // field.
        var fieldSet = new HashSet<string>(fieldNames.Where(NotEmpty), StringComparer.InvariantCultureIgnoreCase);
        // A record without fields, such as a driver's error record, leaves the stored set as it is.
        if (fieldSet.Count > 0)
            memoryCache.Set(key, fieldSet, memoryCacheEntryOptions);
    }

    public IReadOnlySet<string> Get(Guid driverIdentifier, Guid driverStateIdentifier)
    {
        if (driverIdentifier == Guid.Empty || driverStateIdentifier == Guid.Empty)
            return emptyFieldSet;

        RefreshDriverIndex(driverIdentifier);

        var key = BuildFieldSetKey(driverIdentifier, driverStateIdentifier);
        // The cached set itself is returned, not a copy; the next AddOrUpdate replaces it with a
        // new set rather than changing it.
        return memoryCache.TryGetValue(key, out HashSet<string> fieldNames) && fieldNames is not null
            ? fieldNames
            : emptyFieldSet;
    }

    public void Invalidate(Guid driverIdentifier, Guid driverStateIdentifier)
    {
        if (driverIdentifier == Guid.Empty || driverStateIdentifier == Guid.Empty)
            return;

        var fieldSetKey = BuildFieldSetKey(driverIdentifier, driverStateIdentifier);
        memoryCache.Remove(fieldSetKey);

        var driverIndexKey = BuildDriverIndexKey(driverIdentifier);
        if (!memoryCache.TryGetValue(driverIndexKey, out ConcurrentDictionary<string, bool> keys) || keys is null)
            return;

        keys.TryRemove(fieldSetKey, out _);
        // The index is dropped once its last key is gone, so empty indexes don't linger.
        if (keys.IsEmpty)
        {
            memoryCache.Remove(driverIndexKey);
        }
    }

    public void InvalidateDriver(Guid driverIdentifier)
    {
        if (driverIdentifier == Guid.Empty)
            return;

        var driverIndexKey = BuildDriverIndexKey(driverIdentifier);
        if (memoryCache.TryGetValue(driverIndexKey, out ConcurrentDictionary<string, bool> keys) && keys is not null)
        {
            // Each listed field-set key is removed, and keys that have already expired are simply
            // absent.
            foreach (var key in keys.Keys)
            {
                memoryCache.Remove(key);
            }
        }

        memoryCache.Remove(driverIndexKey);
    }

    private void AddToDriverIndex(Guid driverIdentifier, string key)
    {
        var driverIndexKey = BuildDriverIndexKey(driverIdentifier);
        var keys = memoryCache.GetOrCreate(driverIndexKey, CreateDriverIndex);
        if (keys is not null)
        {
            keys[key] = true;
        }
    }

    private void RefreshDriverIndex(Guid driverIdentifier)
    {
        // Reading the entry is enough to reset its sliding expiration, so the value itself is not
        // needed.
        _ = memoryCache.TryGetValue(BuildDriverIndexKey(driverIdentifier), out _);
    }

    private static bool NotEmpty(string arg) => !string.IsNullOrWhiteSpace(arg);

    private static ConcurrentDictionary<string, bool> CreateDriverIndex(ICacheEntry entry)
    {
        _ = entry.SetOptions(memoryCacheEntryOptions);
        return new ConcurrentDictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// An example key is driver-state-fields:{driver}:{state}, with both GUIDs in the 32-digit N
    /// form without hyphens.
    /// </summary>
    private static string BuildFieldSetKey(Guid driverIdentifier, Guid driverStateIdentifier) =>
        $"driver-state-fields:{driverIdentifier:N}:{driverStateIdentifier:N}";

    private static string BuildDriverIndexKey(Guid driverIdentifier) =>
        $"driver-state-fields:index:{driverIdentifier:N}";
}
