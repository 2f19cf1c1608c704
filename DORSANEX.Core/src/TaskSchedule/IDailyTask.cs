/*
 * Work that ScheduledTaskEntry runs once a day at its configured time.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DORSANEX.Core.TaskSchedule;

public interface IDailyTask
{
    Task PerformAsync(CancellationToken cancellationToken);
}
