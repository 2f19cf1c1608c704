/*
 * Adds a lookup to any IDictionary that returns a caller-chosen fallback instead of throwing when
 * the key is absent.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DictionaryExtensions
{
    static class DictionaryExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue fallback)
        {
            TValue value;
            // A stored key always wins, even when its stored value equals the type's default.
            if (!dictionary.TryGetValue(key, out value)) return fallback;
            return value;
        }
    }
}
