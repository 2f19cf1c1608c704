/*
 * Sums duration in hours times value per tag, for example value 4 over 30 minutes adds 2, and
 * ReduceInfo adds the sums across ranges.
 */
using System.Linq.Expressions;

namespace DORSANEX.Kpi.Entities.Services;

class SumAggregator : DataObjectsAggregator<double>
{
    protected override double ReduceInfo(IEnumerable<double> oneTagGroup) =>
        oneTagGroup.Sum();

    protected override Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, double>>> Selector { get; } =
        all => Tuple.Create(all.Key, all.Sum(v => v.Duration.TotalHours * v.Value));
}
