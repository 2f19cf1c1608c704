/*
 * Defines the payloads recorded when a job is acted on. Each one carries a snapshot of the job,
 * the acting user's SID and the action time. Subclasses differ only in which constructors they
 * offer and in extra data, such as a postpone reason, a dependency mode or a list of removed jobs.
 * A payload built from a Job entity takes a snapshot through the nested JobDto constructor, while
 * one built from an existing JobDto reuses it and refuses null. The action properties are
 * get-only, so a payload is fixed once it is built.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class JobActionBaseDto
    {
        /// <summary>
        /// Lets a null job pass through as null instead of failing inside the JobDto constructor.
        /// </summary>
        private static JobDto Map(Job job)
        {
            if (job == null) return null;

            return new JobDto(job);
        }

        public JobDto Job { get; }

        public DateTimeOffset ActionTime { get; }

        public string ActionUserSid { get; }
        /// <summary>
        /// Used when a snapshot already exists. A null snapshot throws ArgumentException, unlike
        /// the entity overload below.
        /// </summary>
        protected JobActionBaseDto(JobDto job, string userSid, DateTimeOffset timestamp)
        {
            Job = job ?? throw new ArgumentException(nameof(job));
            ActionUserSid = userSid;
            ActionTime = timestamp;
        }

        /// <summary>
        /// In this entity overload a null job leaves Job null, and JobsRemovedActionDto depends on
        /// that.
        /// </summary>
        protected JobActionBaseDto(Job job, string userSid, DateTimeOffset timestamp)
        {
            Job = Map(job);
            ActionUserSid = userSid;
            ActionTime = timestamp;
        }

        public class JobDto
        {
            public long Id { get; set; }
            public string ExternalIdentifier { get; set; }
            public JobStatus Status { get; set; }
            public SecondaryJobStatus SecondaryStatus { get; set; }
            public long? EquipmentId { get; set; }
            public int? ChannelNumber { get; set; }
            public OperatorEquipmentJobDtoType JobType { get; set; }
            public ProductionType ProductionType { get; set; }
            public DateTimeOffset? ActualStart { get; set; }
            public DateTimeOffset? ActualEnd { get; set; }
            public DateTimeOffset? PlannedStart { get; set; }
            public TimeSpan PlannedDuration { get; set; }
            public long CreatedBy { get; set; }
            public DateTimeOffset CreatedOn { get; set; }
            public string Comment { get; set; }
            public int VersionId { get; set; }

            /// <summary>
            /// Allows a snapshot to be filled field by field instead of from an entity.
            /// </summary>
            public JobDto() { }
            /// <summary>
            /// Values are copied when the snapshot is built, so later changes to the entity's
            /// fields do not show in it.
            /// </summary>
            public JobDto(Job job)
            {
                Id = job.Id;
                ExternalIdentifier = job.ExternalIdentifier;
                Status = job.Status;
                SecondaryStatus = job.SecondaryStatus;
                // A job with no equipment gives a null EquipmentId rather than an exception.
                EquipmentId = job.Equipment?.Id;
                ChannelNumber = job.ChannelNumber;
                // Only two kinds are told apart: a MaintenanceJob is Maintenance, and every other
                // job counts as Production.
                JobType = job is MaintenanceJob ? OperatorEquipmentJobDtoType.Maintenance : OperatorEquipmentJobDtoType.Production;
                // Maintenance jobs get Undefined. Any other job is read through its ProductionJob
                // cast.
                ProductionType = job is MaintenanceJob ? ProductionType.Undefined : (job as ProductionJob).ProductionType;
                ActualStart = job.ActualStart;
                ActualEnd = job.ActualEnd;
                PlannedStart = job.PlannedStart;
                // Subtraction binds before ??, so the difference is computed first and becomes
                // zero when either planned bound is missing. For example, a job planned from 08:00
                // to 10:30 gives 2:30.
                PlannedDuration = job.PlannedEnd - job.PlannedStart ?? TimeSpan.Zero;
                CreatedBy = job.CreatedBy;
                CreatedOn =  job.CreatedOn;
                Comment = job.Comment;
                VersionId = job.VersionId;
            }
        }
    }

    public class JobCreatedActionDto: JobActionBaseDto
    {
        public JobCreatedActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobScheduledActionDto : JobActionBaseDto
    {
        public JobScheduledActionDto(JobDto job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }

        public JobScheduledActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobUnscheduledActionDto : JobActionBaseDto
    {
        public JobUnscheduledActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobRunnedActionDto : JobActionBaseDto
    {
        public JobRunnedActionDto(JobDto job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }

        public JobRunnedActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobSuspendedActionDto : JobActionBaseDto
    {
        public JobSuspendedActionDto(JobDto job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }

        public JobSuspendedActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobResumedActionDto : JobActionBaseDto
    {
        public JobResumedActionDto(JobDto job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }

        public JobResumedActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobCompletedActionDto : JobActionBaseDto
    {
        public JobCompletedActionDto(JobDto job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }

        public JobCompletedActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobUpdatedActionDto : JobActionBaseDto
    {
        public JobUpdatedActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobsRemovedActionDto: JobActionBaseDto
    {
        public JobDto[] Jobs { get; }

        /// <summary>
        /// The cast selects the Job overload, because a bare null would match both base
        /// constructors. Job is therefore null, and the removed jobs are found only in Jobs.
        /// </summary>
        public JobsRemovedActionDto(JobDto[] jobList, string userSid, DateTimeOffset timestamp): base(null as Job, userSid, timestamp)
        {
            Jobs = jobList;
        }
    }

    /// <summary>
    /// Adds the chosen postpone reason's identifier to the usual job snapshot.
    /// </summary>
    public class JobPostponedActionDto : JobActionBaseDto
    {
        public long PostponeReasonId { get; }

        public JobPostponedActionDto(Job job, long postponeReasonId, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
            PostponeReasonId = postponeReasonId;
        }
    }

    public class JobPostponedHiddenActionDto : JobActionBaseDto
    {
        public JobPostponedHiddenActionDto(Job job, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
        }
    }

    public class JobDependencyChangedActionDto : JobActionBaseDto
    {
        public DependencyMode DependencyMode { get; }
        public JobDependencyChangedActionDto(Job job, DependencyMode dependencyMode, string userSid, DateTimeOffset timestamp)
            : base(job, userSid, timestamp)
        {
            DependencyMode = dependencyMode;
        }
    }
}
