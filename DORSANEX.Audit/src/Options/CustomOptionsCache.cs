using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Options;

namespace DORSANEX.Audit.Options;

/// <summary>
/// Options cache that keeps no failed creation. The default cache answers every later read with the
/// first exception, so a background service retrying until its settings can be read (say, while the
/// database is out of reach) would never get them.
/// </summary>
public class CustomOptionsCache<TOptions> : IOptionsMonitorCache<TOptions> where TOptions : class
{
    private readonly ConcurrentDictionary<string, Lazy<TOptions>> cache = new(StringComparer.Ordinal);

    public TOptions GetOrAdd(string name, Func<TOptions> createOptions)
    {
        name ??= Microsoft.Extensions.Options.Options.DefaultName;
        var value = cache.GetOrAdd(name, _ => new Lazy<TOptions>(createOptions));
        try
        {
            return value.Value;
        }
        catch
        {
            cache.TryRemove(new KeyValuePair<string, Lazy<TOptions>>(name, value));
            throw;
        }
    }

    public bool TryAdd(string name, TOptions options)
    {
        return cache.TryAdd(name ?? Microsoft.Extensions.Options.Options.DefaultName, new Lazy<TOptions>(() => options));
    }

    public bool TryRemove(string name)
    {
        return cache.TryRemove(name ?? Microsoft.Extensions.Options.Options.DefaultName, out _);
    }

    public void Clear()
    {
        cache.Clear();
    }
}
