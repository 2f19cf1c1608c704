/*
 * Async reads for one description and equipment: a limited list of intervals in a period, or
 * aggregated totals for a request.
 */
using System.Threading.Tasks;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Services;

public interface IValueIntervalsService
{
    Task<Interval[]> GetIntervalsForAsync(long descriptionId, long equipmentId, Period period, int limit);

    Task<AggregateValuesResult> GetTotalValueOfAsync(AggregateValuesRequest request);
}
