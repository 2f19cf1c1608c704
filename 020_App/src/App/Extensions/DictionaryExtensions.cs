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
			// The key is cast to TKey first, so a wrong key type throws instead of falling back.
			if (!dictionary.TryGetValue((TKey)key, out result))
			{
				// A fallback of the wrong type fails the cast only when the key is missing.
				return (TValue)fallback;
			}
			return result;
		}
	}
}
