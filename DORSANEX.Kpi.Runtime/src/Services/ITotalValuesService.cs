/*
 * Async queries that return total values, and grand totals, for a values request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Kpi.Contracts;

namespace DORSANEX.Kpi.Services
{
    public interface ITotalValuesService
    {
        Task<IEnumerable<TotalValue>> GetTotalValuesAsync(Runtime.ValuesRequest valuesRequest);
        Task<IEnumerable<TotalValue>> GetGrandTotalValuesAsync(Runtime.ValuesRequest valuesRequest);
    }
}
