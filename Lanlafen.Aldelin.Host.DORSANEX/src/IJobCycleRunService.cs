/*
 * Creates a job's cycle runs with a timestamp and user, lists them by job or job id, finds the
 * current one, and completes, suspends or resumes a cycle.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobCycleRunService
{
    JobCycleRun Create(Job job, DateTimeOffset timestamp, string userSid);

    IQueryable<JobCycleRun> GetByJob(Job job);

    IQueryable<JobCycleRun> GetByJob(long jobId);

    JobCycleRun GetCurrent(Job job);

    void CompleteCurrent(Job job, DateTimeOffset timestamp, string userSid);
            
    void Complete(JobCycleRun cycle, DateTimeOffset timestamp, string userSid);

    void Suspend(JobCycleRun cycle);

    void Resume(JobCycleRun cycle);
}
