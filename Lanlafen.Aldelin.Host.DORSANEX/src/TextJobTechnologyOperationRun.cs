/*
 * Records a run of a text technology operation, started either straight from a job or from one of
 * its cycle runs, with no state of its own beyond JobOperationRun.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [EntityType]
    public partial class TextJobTechnologyOperationRun : JobOperationRun
    {
        /// <summary>
        /// Run attached directly to the job.
        /// </summary>
        public TextJobTechnologyOperationRun(Job job, TextTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(job, technologyOperation, timestamp, @operator, jobRunPeriod)
		{
		}

        /// <summary>
        /// Run inside a job cycle run; the arguments go unchanged to the base constructor.
        /// </summary>
        public TextJobTechnologyOperationRun(JobCycleRun cycleRun, TextTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(cycleRun, technologyOperation, timestamp, @operator, jobRunPeriod)
        {
        }
    }
}
