/*
 * Places one production job in a pool with a position and a time window. The unique index on Job
 * lets a job sit in at most one pool.
 */
using System;
using Lanlafen.Orm;
using Lanlafen.Orm.Providers;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [HierarchyRoot]
    [Index(nameof(Job), Unique = true)]
    public class JobPoolItem : DORSANEXDomainObject
    {
        [Field(Nullable = false), Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public ProductionJob Job { get; private set; }

        [Field(Nullable = false), Association(OnTargetRemove = OnRemoveAction.Cascade)]
        public JobPool JobPool { get; set; }

        [Field]
        public int Order { get; set; }

        [Field]
        public DateTimeOffset StartNotEarlierThan { get; set; }

        [Field]
        public DateTimeOffset EndNotLaterThan { get; set; }

        /// <summary>
        /// Checks run before Initialize: a null job or pool throws ArgumentNullException, and an
        /// order of 0 or below is rejected, so 1 is the smallest allowed. Start must be strictly
        /// before end, so equal times throw StartDateMustBeLessEndDateException. The public setters
        /// of JobPool, Order and the two dates do not repeat these checks.
        /// </summary>
        public JobPoolItem(ProductionJob job, JobPool jobPool, int order, DateTimeOffset startNotEarlierThan, DateTimeOffset endNotLaterThan)
	    {
            try
            {
                Job = job ?? throw new ArgumentNullException(nameof(job));
                JobPool = jobPool ?? throw new ArgumentNullException(nameof(jobPool));
                if (order <= 0)
                    throw new InvalidOperationException("Job order must be positive number");
                Order = order;
                if (startNotEarlierThan >= endNotLaterThan)
                    throw new StartDateMustBeLessEndDateException();

                StartNotEarlierThan = startNotEarlierThan;
                EndNotLaterThan = endNotLaterThan;
                Initialize(typeof(JobPoolItem));
            }
        catch (global::System.Exception ex) 
        { 
            InitializationError(typeof(JobPoolItem),ex);
            throw; 
        }
    }
    }

}
