/*
 * Builds job segments for an equipment Gantt chart and output markers for a single job, reading
 * everything through the injected job service. GetJobSegmentsAsync runs two separate queries, one
 * over production jobs and one over maintenance jobs. It applies the same time-window filter to
 * both, projects each job into the shared segment type with a detail block for its kind, and
 * merges the results. GetOutputForJobAsync handles one job at a time and returns point-in-time
 * output records, with an empty result for any job that is not a production job.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    public class JobGantDataSource
    {
        /// <summary>
        /// Sole dependency; supplies the production, maintenance and single-job lookups used below.
        /// </summary>
        private readonly IJobService jobService;

        /// <summary>
        /// Returns the production and maintenance jobs for one equipment that touch the window from
        /// start to end. The two queries are awaited one after the other, then merged.
        /// </summary>
        public async Task<JobGanttSegment[]> GetJobSegmentsAsync(long equipmentId, DateTimeOffset start, DateTimeOffset end,
                                                                 CancellationToken cancellationToken)
        {
            var productionJobs = await jobService.GetProduction(equipmentId)
                                                 .Where(x => x.PlannedStart != null)
                                                 .Where(x => (x.ActualStart < end && (x.ActualEnd == null || x.ActualEnd > start))
                                                             || (x.PlannedStart < end && x.PlannedEnd > start))
                                                 .Select(x => new JobGanttSegment
                                                              {
                                                                  Id = x.Id,
                                                                  Start = x.PlannedStart.Value,
                                                                  End = x.PlannedEnd,
                                                                  ActualStart = x.ActualStart,
                                                                  ActualEnd = x.ActualEnd,
                                                                  AdjustedStart = x.AdjustedStart,
                                                                  AdjustedEnd = x.AdjustedEnd,
                                                                  ProductionType = x.ProductionType,
                                                                  Status = x.Status,
                                                                  SecondaryStatus = x.SecondaryStatus,
                                                                  JobName = x.Name,
                                                                  Production = new JobGanttSegmentProduction
                                                                               {
                                                                                   ProductName = x.ProductVersion != null
                                                                                                     ? x.ProductVersion.Product.Name + " #" +
                                                                                                       x.ProductVersion.VersionNumber
                                                                                                     : null,
                                                                                   PlannedCount = x.PlannedCount,
                                                                                   ActualQuantity = new QuantityModel
                                                                                                    {
                                                                                                        Accepted = x.ActualQuantity.Accepted,
                                                                                                        Rejected = x.ActualQuantity.Rejected,
                                                                                                        Undefined = x.ActualQuantity.Undefined
                                                                                                    }
                                                                               },
                                                              })
                                                 .ToArrayAsync(cancellationToken);

            var maintenanceJobs = await jobService.GetMaintenance(equipmentId)
                                                  .Where(x => x.PlannedStart != null)
                                                  .Where(x => (x.ActualStart < end && (x.ActualEnd == null || x.ActualEnd > start))
                                                              || (x.PlannedStart < end && x.PlannedEnd > start))
                                                  .Select(x => new JobGanttSegment
                                                               {
                                                                   Id = x.Id,
                                                                   Start = x.PlannedStart.Value,
                                                                   End = x.PlannedEnd,
                                                                   ActualStart = x.ActualStart,
                                                                   ActualEnd = x.ActualEnd,
                                                                   AdjustedStart = x.AdjustedStart,
                                                                   AdjustedEnd = x.AdjustedEnd,
                                                                   ProductionType = ProductionType.Maintenance,
                                                                   Status = x.Status,
                                                                   SecondaryStatus = x.SecondaryStatus,
                                                                   JobName = x.Name,
                                                                   Maintenance = new JobGanttSegmentMaintenance
                                                                                 {
                                                                                     Type = x.Type,
                                                                                     Cause = x.Cause,
                                                                                     Mode = x.Mode,
                                                                                 },
                                                               })
                                                  .ToArrayAsync(cancellationToken);
            // Union drops any segment that JobGanttSegment's equality treats as a duplicate;
            // production segments come first in the result.
            return productionJobs.Union(maintenanceJobs).ToArray();
        }

        /// <summary>
        /// Lists the recorded outputs of one job as chart markers; cancellation is checked once,
        /// before the job is loaded.
        /// </summary>
        public Task<OutputGanttSegment[]> GetOutputForJobAsync(long jobId, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // The as-cast turns a non-production job, or a null result from Get, into the empty
            // array returned below.
            var job = jobService.Get(jobId) as ProductionJob;
            if (job == null) 
                return Task.FromResult(Array.Empty<OutputGanttSegment>());
            // Each output becomes a point segment at its timestamp with End null, carrying the
            // operator's display name, the accepted, undefined and rejected counts, and the
            // comment.
            return job.JobOutputs.Select(x => new OutputGanttSegment
                                        {
                                            Id = x.Id,
                                            Start = x.Timestamp,
                                            End = null,
                                            Operator = x.Operator.DisplayName,
                                            Quantity = new QuantityModel
                                                        {
                                                            Accepted = x.Quantity.Accepted,
                                                            Undefined = x.Quantity.Undefined,
                                                            Rejected = x.Quantity.Rejected
                                                        },
                                            Comment = x.Comment,
                                        })
                       .ToArrayAsync(cancellationToken);
        }

        /// <summary>
        /// Takes the job service used by every query in the class.
        /// </summary>
        public JobGantDataSource(IJobService jobService)
        {
            this.jobService = jobService;
        }
    }
}
