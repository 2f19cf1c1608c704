namespace DORSANEX.Kpi.Entities;

internal static class CollectionExtensions
{
    /// <summary>
    /// Adds every item to the collection (an entity set), in order.
    /// </summary>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
    }
}
