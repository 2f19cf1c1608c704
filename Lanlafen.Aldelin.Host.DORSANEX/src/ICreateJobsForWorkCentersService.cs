/*
 * Declares asynchronous job creation for work centers, from a new request or from an existing job
 * id. Each call takes a user SID and a cancellation token and yields an array of ids.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface ICreateJobsForWorkCentersService
    {
        public Task<long[]> CreateAsync(JobCreationWithWorkCentersRequest request, string userSid, CancellationToken cancellationToken);

        public Task<long[]> CreateByExistingAsync(long jobId, JobUpdateWithWorkCentersRequest request, string userSid, CancellationToken cancellationToken);
    }
}
