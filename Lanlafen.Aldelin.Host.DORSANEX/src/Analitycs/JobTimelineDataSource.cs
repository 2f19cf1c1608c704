/*
 * Reads the output records posted against jobs on one piece of equipment within a time window. It
 * projects each record into a point segment that carries the operator, the accepted, undefined and
 * rejected counts, the comment and the job. Filtering and projection run as a single query, and
 * the task is handed back to the caller without being awaited here.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX.Analitycs
{
    /// <summary>
    /// Supplies output marks for a whole work center across all of its jobs.
    /// </summary>
    public class JobTimelineDataSource
    {
        private readonly IDatabaseContext databaseContext;

        public JobTimelineDataSource(IDatabaseContext databaseContext)
        {
            this.databaseContext = databaseContext;
        }

        /// <summary>
        /// The Id passed in is matched against each job's Equipment, so every job on that equipment
        /// contributes outputs. End is null because each output marks a single instant, and
        /// JobOrder carries the job's Name.
        /// </summary>
        public Task<JobOutputGanttSegment[]> GetOutputForEquipmentAsync(long workCenterId, DateTimeOffset start,
                                                                        DateTimeOffset end,
                                                                        CancellationToken cancellationToken)
        {
            // Both window bounds are exclusive, so an output stamped exactly at start or end is
            // not returned.
            var output = databaseContext.Session.Query.All<OperatorEquipmentJobOutput>()
                                        .Where(output => output.Job.Equipment.Id == workCenterId)
                                        .Where(output => output.Timestamp > start && output.Timestamp < end)
                                        .Select(output => new JobOutputGanttSegment
                                                          {
                                                              Id = output.Id,
                                                              Start = output.Timestamp,
                                                              End = null,
                                                              Operator = output.Operator.DisplayName,
                                                              Quantity = new QuantityModel
                                                                         {
                                                                             Accepted = output.Quantity.Accepted,
                                                                             Undefined = output.Quantity.Undefined,
                                                                             Rejected = output.Quantity.Rejected
                                                                         },
                                                              Comment = output.Comment,
                                                              JobId = output.Job.Id,
                                                              JobOrder = output.Job.Name
                                                          })
                                        .ToArrayAsync(cancellationToken);

            // The caller awaits the query itself, and cancellation reaches it through the token
            // given to ToArrayAsync.
            return output;
        }
    }
}
