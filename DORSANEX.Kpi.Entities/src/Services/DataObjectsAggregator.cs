/*
 * Aggregates interval values per tag across several calls. Each AggregateAsync call groups a query
 * by tag, the generic subclass projects each group to a (tag, partial) tuple inside the query, and
 * the tuples are buffered. Result then merges the partials that share a tag with ReduceInfo.
 * Create picks the subclass from the Aggregation value and passes it the cancellation token used
 * for every query.
 */
using DORSANEX.Kpi.Runtime.Parsing;
using DORSANEX.Kpi.Services;
using System.Linq.Expressions;
using Lanlafen.Orm;

namespace DORSANEX.Kpi.Entities.Services;

abstract class DataObjectsAggregator
{
    protected CancellationToken CancellationToken { get; init; }
    public async Task AggregateAsync(IQueryable<IntervalValue> values)
    {
        var taggedGroups = values.GroupBy(value => value.Tag);

        await AggregateGroupedValuesAsync(taggedGroups);
    }

    protected abstract Task AggregateGroupedValuesAsync(IQueryable<IGrouping<long?, IntervalValue>> taggedGroups);

    public abstract AggregateValuesResult Result { get; }

    public static DataObjectsAggregator Create(Aggregation aggregation, CancellationToken cancellationToken) =>
        aggregation switch
        {
            Aggregation.Average => new AverageAggregator { CancellationToken = cancellationToken },
            Aggregation.Sum => new SumAggregator { CancellationToken = cancellationToken },
            Aggregation.Duration => new DurationAggregator { CancellationToken = cancellationToken },
            _ => throw new NotImplementedException($"Aggregation type {aggregation} not implemented")
        };
}

abstract class DataObjectsAggregator<T> : DataObjectsAggregator
{
    /// <summary>
    /// Grows with every AggregateAsync call and is never cleared, so a tag that occurs in two
    /// ranges leaves two tuples here.
    /// </summary>
    readonly List<Tuple<long?, T>> results = [];

    protected abstract Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, T>>> Selector { get; }

    protected abstract double ReduceInfo(IEnumerable<T> oneTagGroup);

    protected override async Task AggregateGroupedValuesAsync(IQueryable<IGrouping<long?, IntervalValue>> taggedGroups)
    {
        var r = await taggedGroups.Select(Selector).ToArrayAsync(CancellationToken);
        results.AddRange(r);
    }

    /// <summary>
    /// Recomputed on each read, for example tuples (5, 2.0) and (5, 3.5) merge into one entry for
    /// tag 5 with ReduceInfo over [2.0, 3.5].
    /// </summary>
    public override AggregateValuesResult Result => AggregateValuesResult.Create(
            results.GroupBy(r => r.Item1)
            .Select(oneTagGroup => (oneTagGroup.Key, ReduceInfo(oneTagGroup.Select(g => g.Item2)))),
            e => e.Key,
            e => e.Item2);
}
