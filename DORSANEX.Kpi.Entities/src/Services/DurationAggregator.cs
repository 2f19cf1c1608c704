/*
 * Totals interval durations in hours per tag, first within each query group, then across ranges in
 * ReduceInfo.
 */
using System.Linq.Expressions;

namespace DORSANEX.Kpi.Entities.Services;

class DurationAggregator : DataObjectsAggregator<double>
{
    protected override double ReduceInfo(IEnumerable<double> oneTagGroup) =>
        oneTagGroup.Sum();

    protected override Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, double>>> Selector { get; } =
        all => Tuple.Create(all.Key, all.Sum(v => v.Duration.TotalHours));
}
