/*
 * Declares three asynchronous queries over one filter type: totals as a read-only list, a
 * per-work-center breakdown as a read-only list, and a combined result object. Each requires a
 * cancellation token, with no default.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeClassificationAnalytic
    {
        public Task<IReadOnlyList<DowntimeClassificationInfo>> GetDataTotalAsync(
            DowntimeClassificationAnalyticFilter filter,
            CancellationToken cancellationToken);

        public Task<IReadOnlyList<WorkCenterDowntimeClassificationInfo>> GetDataByWorkCenterAsync(
            DowntimeClassificationAnalyticFilter filter,
            CancellationToken cancellationToken);

        public Task<DowntimeClassificationAnalyticResult> GetComplexDataAsync(
            DowntimeClassificationAnalyticFilter filter,
            CancellationToken cancellationToken);
    }
}
