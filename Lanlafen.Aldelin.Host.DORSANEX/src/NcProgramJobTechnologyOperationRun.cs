/*
 * Records a run of an NC-program technology operation, started either straight from a job or from
 * one of its cycle runs, and looks up the control program version that the job has assigned to
 * that operation.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [EntityType]
    public partial class NcProgramJobTechnologyOperationRun : JobOperationRun
    {
        /// <summary>
        /// Gets assigned control program version. Returns null if it is not assigned.
        /// </summary>
        public VersionOfControlProgram GetPlannedProgramVersion()
        {
            // Takes the first of the job's program version assignments whose Operation matches
            // this run's TechnologyOperation, so if several match, only the first one found is
            // used.
            var assignedPv = this.Job.ProgramVersions.FirstOrDefault(pv => pv.Operation == this.TechnologyOperation);
            // When no assignment matches, the null-conditional returns null instead of throwing.
            return assignedPv?.ProgramVersion;
        }

        public NcProgramJobTechnologyOperationRun(Job job, NCProgramTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(job, technologyOperation, timestamp, @operator, jobRunPeriod)
        {
        }

        /// <summary>
        /// This variant is for a run inside a job cycle run; the arguments go unchanged to the base
        /// constructor.
        /// </summary>
        public NcProgramJobTechnologyOperationRun(JobCycleRun cycleRun, NCProgramTechnologyOperation technologyOperation, DateTimeOffset timestamp, User @operator, JobRunPeriod jobRunPeriod)
            : base(cycleRun, technologyOperation, timestamp, @operator, jobRunPeriod)
        {
        }
    }
}
