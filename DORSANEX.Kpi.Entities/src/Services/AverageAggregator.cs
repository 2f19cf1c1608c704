/*
 * Computes a duration-weighted average of interval values for each tag key, with hours as the
 * weight.
 */
using System.Linq.Expressions;

namespace DORSANEX.Kpi.Entities.Services;

class AverageAggregator : DataObjectsAggregator<Tuple<double, double>>
{
    protected override Expression<Func<IGrouping<long?, IntervalValue>, Tuple<long?, Tuple<double, double>>>> Selector { get; }
        =
            all => Tuple.Create(all.Key,
                Tuple.Create(all.Sum(v => v.Duration.TotalHours * v.Value), all.Sum(v => v.Duration.TotalHours)));

    protected override double ReduceInfo(IEnumerable<Tuple<double, double>> oneTagGroup)
    {
        var intervals = oneTagGroup.ToArray();
        // Example: 2 h at 10 and 1 h at 4 give (20+4)/3 = 8; an empty group gives 0/0, which is
        // NaN.
        return intervals.Sum(g => g.Item1) / intervals.Sum(g => g.Item2);
    }
}
