/*
 * Sends one audit item of type T and reports its publish status. Reinitialize lets the adapter be
 * set up again.
 */
using System.Threading.Tasks;
using System.Threading;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IAuditAdapter<T>
    {
        Task<AuditPublishStatus> AuditAsync(T data, CancellationToken cancellationToken = default);
        void Reinitialize();
    }
}
