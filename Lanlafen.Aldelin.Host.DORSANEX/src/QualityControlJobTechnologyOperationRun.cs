/*
 * Records a run of a quality-control technology operation, started either straight from a job or
 * from one of its cycle runs. It adds no state beyond JobOperationRun.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [EntityType]
    public partial class QualityControlJobTechnologyOperationRun : JobOperationRun
    {
        /// <summary>
        /// Run attached directly to the job; every argument is passed unchanged to the base
        /// constructor.
        /// </summary>
        public QualityControlJobTechnologyOperationRun(Job job, QualityControlTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(job, technologyOperation, timestamp, @operator, jobRunPeriod)
		{
		}

        /// <summary>
        /// Run attached to a job cycle run rather than to the job itself.
        /// </summary>
        public QualityControlJobTechnologyOperationRun(JobCycleRun cycleRun, QualityControlTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(cycleRun, technologyOperation, timestamp, @operator, jobRunPeriod)
        {
        }
    }
}
