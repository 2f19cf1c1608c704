/*
 * Answers planning queries by listing, for each requested work center and time window, the jobs
 * whose planned span overlaps that window. Work center names are loaded once for all distinct Ids,
 * then jobs are queried per request in request order.
 */
using DORSANEX.Core.DO.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class JobPlanningTimeInfoRequest
  {
    public long WorkCenterId { get; set; }

    public long? JobId { get; set; }

    public DateTimeOffset Start { get; set; }

    public DateTimeOffset End { get; set; }
  }

  public class JobPlanningTimeInfo
  {
    public required IdNameModel WorkCenter { get; set; }
    public required IdNameModel[] Jobs { get; set; } = [];
  }

  public class JobPlanningTimeInfoService : IJobPlanningTimeInfoService
  {
    private readonly IDatabaseContext dbContext;
    public JobPlanningTimeInfoService(IDatabaseContext dbContext)
    {
      this.dbContext = dbContext;
    }

    public async Task<IReadOnlyList<JobPlanningTimeInfo>> GetAsync(JobPlanningTimeInfoRequest[] requests, CancellationToken cancellationToken)
    {
      var workCenterIds = requests.Select(x => x.WorkCenterId).Distinct().ToArray();

      // Keyed by Id, so the lookup below throws KeyNotFoundException when a requested work center
      // has no Equipment row.
      var workCenters = await this.dbContext.Session.Query
        .All<Equipment>()
        .Where(x => workCenterIds.Contains(x.Id))
        .Select(x => new IdNameModel
        {
          Id = x.Id,
          Name = x.Name
        })
        .ToDictionaryAsync(x => x.Id, cancellationToken);

      var response = new List<JobPlanningTimeInfo>(requests.Length);

      // Requests are awaited one after another, and duplicate requests produce duplicate entries
      // with repeated queries.
      foreach (var request in requests)
      {
        response.Add(new()
        {
          WorkCenter = workCenters[request.WorkCenterId],
          Jobs = await GetJobsAsync(request.WorkCenterId, request.Start, request.End, cancellationToken)
        });
      }

      return response;
    }

    private async Task<IdNameModel[]> GetJobsAsync(long workCenterId, DateTimeOffset start, DateTimeOffset end, CancellationToken cancellationToken)
    {
      // The overlap test is strict at both ends, and jobs missing either planned date are
      // excluded. Example: for a window of 08:00 to 12:00, a job planned 06:00 to 08:00 is left
      // out, while one planned 11:00 to 14:00 is included.
      return await this.dbContext.Session.Query
        .All<Job>()
        .Where(job =>
          job.Equipment.Id == workCenterId &&
          job.PlannedStart != null &&
          job.PlannedEnd != null &&
          job.PlannedStart < end &&
          job.PlannedEnd > start)
        .Select(job => new IdNameModel
        {
          Id = job.Id,
          Name = job.Name
        })
        .ToArrayAsync(cancellationToken);
    }
  }
}
