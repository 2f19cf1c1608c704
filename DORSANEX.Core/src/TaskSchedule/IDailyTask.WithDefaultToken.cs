/*
 * Runs a daily job asynchronously; the cancellation token defaults to none.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Core.TaskSchedule
{
    public interface IDailyTask
    {
        Task PerformAsync(CancellationToken cancellationToken = default);
    }
}
