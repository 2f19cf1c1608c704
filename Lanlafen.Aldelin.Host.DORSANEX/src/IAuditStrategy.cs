/*
 * A disposable strategy that publishes audit data of any type and reports the publish status.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IAuditStrategy: IDisposable
    {
        Task<AuditPublishStatus> AuditAsync<TData>(TData data, CancellationToken cancellationToken = default);
    }
}
