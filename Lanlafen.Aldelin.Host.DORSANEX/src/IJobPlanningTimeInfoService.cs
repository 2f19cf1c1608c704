/*
 * Asynchronously returns planning time info for a batch of job requests.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobPlanningTimeInfoService
{
    Task<IReadOnlyList<JobPlanningTimeInfo>> GetAsync(JobPlanningTimeInfoRequest[] requests, CancellationToken cancellationToken);
}
