using System;
using System.Diagnostics.CodeAnalysis;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Represents a single run of <see cref="DataInputTechnologyOperation"/>.
    /// </summary>
    [EntityType]
    public partial class DataInputJobTechnologyOperationRun : JobOperationRun
    {
        /// <summary>
        /// Entered fields.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(DataInputItem.DataInputJobTechnologyOperationRun), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Clear)]
        public EntitySet<DataInputItem> Items { get; private set; }

        /// <summary>
        /// Run of a data-entry operation attached directly to a job. The Items association removes
        /// the items when the run is removed, and removing an item clears it from this run.
        /// </summary>
        public DataInputJobTechnologyOperationRun(Job job, DataInputTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(job, technologyOperation, timestamp, @operator, jobRunPeriod)
        {
        }

        /// <summary>
        /// Same run, but attached to a cycle run rather than directly to the job.
        /// </summary>
        public DataInputJobTechnologyOperationRun(JobCycleRun cycleRun, DataInputTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(cycleRun, technologyOperation, timestamp, @operator, jobRunPeriod)
        {
        }
    }
}
