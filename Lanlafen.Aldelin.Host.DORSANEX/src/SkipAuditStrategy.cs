/*
 * An audit strategy that publishes nothing: every call completes at once reporting Skipped, and
 * disposal releases nothing.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class SkipAuditStrategy : IAuditStrategy
    {
        public Task<AuditPublishStatus> AuditAsync<TData>(TData data, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(AuditPublishStatus.Skipped);
        }

        public void Dispose()
        { }
    }
}
