/*
 * Queries job run periods overall or per job, and gets a job's current period.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IJobRunPeriodService
{
    IQueryable<JobRunPeriod> Get();

    IQueryable<JobRunPeriod> GetByJob(Job job);

    IQueryable<JobRunPeriod> GetByJob(long jobId);

    JobRunPeriod GetCurrent(Job job);
}
