/*
 * Answers value queries with no data: intervals come back empty and totals come back as a NaN
 * constant.
 */
using System;
using System.Threading.Tasks;
using DORSANEX.Kpi.Runtime.Dataflow.Primitives;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Services
{
    public class MemoryValuesService : IValueIntervalsService
    {
        /// <summary>
        /// All arguments, including limit, are ignored, and the result is always an empty array.
        /// </summary>
        public Task<Interval[]> GetIntervalsForAsync(long descriptionId, long equipmentId, Period period, int limit = 100)
        {
            return Task.FromResult<Interval[]>(Array.Empty<Interval>());
        }

        public Task<AggregateValuesResult> GetTotalValueOfAsync(AggregateValuesRequest aggregateValuesRequest)
        {
            // The total is NaN, so totals over this service carry no number.
            return Task.FromResult(AggregateValuesResult.Constant(double.NaN));
        }
    }
}
