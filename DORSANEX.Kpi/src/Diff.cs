namespace DORSANEX.Kpi;

/// <summary>
/// Represents the difference between two collections of items
/// </summary>
/// <param name="newItems">Items that are in addition but not in source</param>
/// <param name="updateItems">Items that are in both collections</param>
/// <param name="removeItems">Items that are in source but not in addition</param>
/// <typeparam name="TSource">Source type</typeparam>
/// <typeparam name="TAddition">Addition type</typeparam>
public class Diff<TSource, TAddition>(
    IEnumerable<TAddition> newItems,
    IEnumerable<(TSource item, TAddition update)> updateItems,
    IEnumerable<TSource> removeItems)
{
    /// <summary>
    /// Represents items that are in the new collection, but not in the existing one
    /// </summary>
    public TAddition[] New { get; private set; } = newItems.ToArray();

    /// <summary>
    /// Represents items that are in both collections
    /// </summary>
    public (TSource item, TAddition update)[] Update { get; private set; } = updateItems.ToArray();

    /// <summary>
    /// Represents items that are in the existing collection, but not in the new one
    /// </summary>
    public TSource[] Remove { get; private set; } = removeItems.ToArray();
}
