/*
 * Looks up a key in an IDictionary and returns a fallback the caller supplies when the key is
 * absent. The second method forwards to the first unchanged.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace App.Extensions
{
	internal static class DictionaryExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TValue GetValueOrFallback<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, object key, object fallback)
		{
			TValue result;
			// Key and fallback arrive as object and are cast to TKey and TValue, so a key that is
			// not a TKey throws on this cast instead of yielding the fallback.
			if (!dictionary.TryGetValue((TKey)key, out result))
			{
				return (TValue)fallback;
			}
			return result;
		}

		/// <summary>
		/// The same lookup under the name LicenseManager2 calls it by.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TValue y9y0OElnB4<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, object key, object fallback)
		{
			return GetValueOrFallback<TKey, TValue>(dictionary, key, fallback);
		}
	}
}
