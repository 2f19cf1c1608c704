/*
 * Adds a dictionary lookup that returns a caller-given fallback when the key is missing; key and
 * fallback both arrive as object and are cast.
 */
namespace a3esVxTeSupvYo2ZKt
{
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;

  [LicenseProvider(typeof(LicenseProviding.ProductLicenseProvider))]
  internal static class DictionaryExtensions
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static TValue GetValueOrFallback<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
      object key,
      object fallback)
    {
      TValue foundValue;
      // For {"a": 1}, key "b" and fallback 0 return 0, while a key of another type fails the cast
      // before any lookup.
      if(!dictionary.TryGetValue((TKey)key, out foundValue))
        return (TValue)fallback;
      return foundValue;
    }
  }
}
