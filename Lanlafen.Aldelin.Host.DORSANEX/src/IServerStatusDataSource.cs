/*
 * Asynchronously fetches server status Gantt segments for one equipment id between a start and an
 * end time, and takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IServerStatusDataSource
    {
        Task<ServerStatusGanttSegment[]> GetServerStatusesAsync(long equipmentId, System.DateTimeOffset start, System.DateTimeOffset end, CancellationToken cancellationToken);
    }
}
