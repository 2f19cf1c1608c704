/*
 * Declares one asynchronous query that returns a read-only collection of downtime reason dynamics
 * results for a filter, with a required cancellation token.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDynamicsOfDowntimeReasonsAnalytic
    {
        public Task<IReadOnlyCollection<DynamicsOfDowntimeReasonsDataResult>> GetDataAsync(
            DynamicsOfDowntimeReasonsFilter filter,
            CancellationToken cancellationToken);
    }
}
