namespace DORSANEX.Kpi;

/// <summary>
/// Calculates the difference between two collections of item
/// </summary>
public static class ArrayDiff
{
    /// <summary>
    /// Calculates the difference between two collections of item
    /// </summary>
    /// <param name="source">Items from source</param>
    /// <param name="sourceKey">Item key selector</param>
    /// <param name="collection">Addition into existing collection</param>
    /// <param name="collectionKey">Addition key selector</param>
    /// <typeparam name="TSource">Source type</typeparam>
    /// <typeparam name="TAddition">Addition type</typeparam>
    /// <typeparam name="TKey">Key type</typeparam>
    /// <returns>Summary of rows to update, remove or add</returns>
    public static Diff<TSource, TAddition> GetDiff<TSource, TAddition, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> sourceKey, TAddition[] collection, Func<TAddition, TKey> collectionKey)
    {
        // Additions sharing a key are grouped, so duplicate keys in the collection never throw
        // here.
        var groups = collection.GroupBy(c => collectionKey(c));
        var collectionItems = groups.ToDictionary(c => c.Key, c => c.ToArray());
        var remainingItems = new List<TKey>(collectionItems.Keys);
        var skipped = new List<(TSource item, TAddition update)>();
        var added = new List<TSource>();
        foreach (var item in source)
        {
            var key = sourceKey(item);
            // A source key matching a collection key pairs the source item with the first addition
            // of that key.
            if (collectionItems.TryGetValue(key, out var items))
            {
                skipped.Add((item, items.First()));
                // Only the first matching source item removes the key; later duplicates still pair
                // but change nothing.
                remainingItems.Remove(key);
                continue;
            }

            // Source items without a match are returned as the third argument, which Diff exposes
            // as Remove.
            added.Add(item);
        }

        // All additions of every unmatched key are kept, e.g. two additions with key 5 both appear
        // in New.
        var newItems = remainingItems.SelectMany(k => collectionItems[k]);
        return new(newItems, skipped, added);
    }
}
