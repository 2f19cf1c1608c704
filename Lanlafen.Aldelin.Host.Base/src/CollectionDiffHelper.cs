/*
 * Compares an initial collection with an input one using an identity predicate and returns three
 * lists: input items with no identity match (Add), matched pairs whose values differ (Update), and
 * initial items with no match in the input (Remove). Each list is built by nested scans, so the
 * work grows with the product of the two sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanlafen.Aldelin.Host.Base;

public static class CollectionDiffHelper
{
    public static CollectionDiff<T, TIn> GetDiff<T, TIn>(IReadOnlyCollection<T> initialCollection,
        IReadOnlyCollection<TIn> inputCollection, Func<T, TIn, bool> identityComparer,
        Func<T, TIn, bool>? valueComparer = null)
    {
        var add = inputCollection
            .Where(x => !initialCollection.Any(y => identityComparer(y, x))).ToList();
        var update = new List<UpdateItem<T, TIn>>();
        foreach (var item in inputCollection)
        {
            // A pair counts as an update only when valueComparer reports the two as unequal; with
            // no valueComparer every identity match is an update. SingleOrDefault throws if two
            // initial items match one input item.
            var u = initialCollection.Where(x => identityComparer(x, item) && (valueComparer == null || !valueComparer(x, item)))
                .Select(x => new UpdateItem<T, TIn>(x, item)).SingleOrDefault();
            if (u != null)
            {
                update.Add(u);
            }
        }

        var remove = initialCollection
            .Where(x => !inputCollection.Any(y => identityComparer(x, y))).ToList();
        return new CollectionDiff<T, TIn>()
        {
            Add = add,
            Update = update,
            Remove = remove
        };
    }

    public record UpdateItem<T, TIn>(T InitialItem, TIn InItem);

    public class CollectionDiff<T, TIn>
    {
        public IReadOnlyList<TIn> Add { get; init; }
        public IReadOnlyList<UpdateItem<T, TIn>> Update { get; init; }
        public IReadOnlyList<T> Remove { get; init; }
    }
}
