/*
 * Exposes job run periods as composable queries over the ambient ORM Query: all of them, those of
 * one job by entity or Id, or the job's open one.
 */
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobRunPeriodService : IJobRunPeriodService
  {
    public IQueryable<JobRunPeriod> Get()
    {
      return Query.All<JobRunPeriod>();
    }

    public IQueryable<JobRunPeriod> GetByJob(Job job)
    {
      return Query.All<JobRunPeriod>()
        .Where(x => x.Job == job);
    }

    public IQueryable<JobRunPeriod> GetByJob(long jobId)
    {
      return Query.All<JobRunPeriod>()
        .Where(x => x.Job.Id == jobId);
    }
    
    public JobRunPeriod GetCurrent(Job job)
    {
      // Open means End is null; no ordering is applied.
      return Query.All<JobRunPeriod>().FirstOrDefault(x => x.Job == job && x.End == null);
    }
  }
}
