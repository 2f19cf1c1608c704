/*
 * Defines the persisted, abstract base of every job kind. Its ORM fields hold the name, the status
 * pair, equipment and stage, planned, actual and adjusted times, operators, attached files, tags,
 * postponement and overtime data. Association attributes decide what happens to a link when either
 * side is removed. Status is read as a JobStatus with a SecondaryJobStatus, and the static
 * AllowedStatusTransitions table maps each pair to the pairs it may move to. Closed with None or
 * Approved, and Completed with Rescheduled, map to empty arrays, so nothing follows them.
 */
using System;
using System.Collections.Generic;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	/// <summary>
	/// Represents any job in our system, including tasks, NC jobs and etc.
	/// </summary>
	[HierarchyRoot]
	[Index("Equipment", "ActualEnd", "ActualStart")]
	[Index("ExternalIdentifier")]
	public abstract class Job : DORSANEXDomainObject, IMediaFileOwner
	{
        /// <summary>
        /// Removing the job cascades to its program version associations, while removing an
        /// association only drops it from this set.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(NCProgramTechnologyOperationProgramVersionAssociation.Job), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
        public DORSANEXEntitySet<NCProgramTechnologyOperationProgramVersionAssociation> ProgramVersions { get; private set; }

        /// <summary>
        /// Links one NC operation of this job to a control program version. Nothing here looks for
        /// an existing association first, so calling this twice for the same operation creates two.
        /// </summary>
        public void SetOperationProgramVersion(NCProgramTechnologyOperation ncOperation, VersionOfControlProgram controlProgramVersion)
        {
            // The new association is not kept in a variable here; it reaches ProgramVersions only
            // through its Job field, which that set is paired with.
            new NCProgramTechnologyOperationProgramVersionAssociation(this, ncOperation, controlProgramVersion);
        }

        /// <summary>
        /// Name is the only field in this class with a not-null constraint, so a job without one
        /// fails that validation.
        /// </summary>
        [Field, NotNullConstraint]
        public string Name { get; set; }

		/// <summary>
		/// Any non-null value makes IsImported true, and the class declares a separate index on
		/// this field.
		/// </summary>
		[Field]
		public string ExternalIdentifier { get; set; }

		/// <summary>
		/// Only pairs listed as keys in AllowedStatusTransitions have defined next states. For
		/// example, Started with None may go to Started with None or Paused, or to Completed with
		/// None or Rescheduled.
		/// </summary>
		[Field]
		public JobStatus Status { get; set; }

		/// <summary>
		/// Postponed appears under both InProgress and Scheduled. Only Scheduled with Postponed may
		/// move on to PostponedHidden, and from there the only ways back are New or Scheduled, each
		/// with None.
		/// </summary>
		[Field]
		public SecondaryJobStatus SecondaryStatus { get; set; }

		/// <summary>
		/// Cascade on target removal means that removing the equipment also removes the jobs
		/// pointing to it. Equipment also leads the composite index, ahead of ActualEnd and
		/// ActualStart.
		/// </summary>
		[Field, Association(OnTargetRemove = OnRemoveAction.Cascade)]
		public Equipment Equipment { get; set; }

		/// <summary>
		/// Clear on target removal sets this to null when the stage is removed, which is why
		/// HasMedia checks it for null before reading its files.
		/// </summary>
		[Field, Association(OnTargetRemove = OnRemoveAction.Clear)]
		public TechnologyStage TechnologyStage { get; set; }

		/// <summary>
		/// Paired with NextJobs below, so the two sets are the two sides of one job-to-job link.
		/// </summary>
		[Field]
		public EntitySet<Job> PreviousJobs { get; set; }

		[Field, Association(PairTo = nameof(PreviousJobs))]
		public EntitySet<Job> NextJobs { get; set; }

		/// <summary>
		/// Planned, actual and adjusted times come as nullable start and end pairs. Nothing in this
		/// class checks that a start precedes its end, or that the times agree with Status.
		/// </summary>
		[Field]
		public DateTimeOffset? PlannedStart { get; set; }

		[Field]
		public DateTimeOffset? PlannedEnd { get; set; }

		/// <summary>
		/// ActualEnd and ActualStart follow Equipment in the composite index, so a query filtering
		/// by equipment and actual times matches its column order.
		/// </summary>
		[Field]
		public DateTimeOffset? ActualStart { get; set; }

		[Field]
		public DateTimeOffset? ActualEnd { get; set; }

		[Field]
		public DateTimeOffset? AdjustedStart { get; set; }

		[Field]
		public DateTimeOffset? AdjustedEnd { get; set; }

		/// <summary>
		/// Uses the Deny rule for removal of the referenced user, as do EndOperator,
		/// UnorderedStartApprovedByUser and UnfinishedCompletionApprovedByUser. The postponement
		/// users further down carry no association attribute.
		/// </summary>
		[Field, Association(OnTargetRemove = OnRemoveAction.Deny)]
		public DorsanexUser StartOperator { get; set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Deny)]
		public DorsanexUser EndOperator { get; set; }

		[Field]
		public string Description { get; set; }

		[Field]
		public string Comment { get; set; }

		/// <summary>
		/// The setter is private, so the set is changed through its own methods rather than
		/// replaced. HasMedia checks these files before anything else.
		/// </summary>
		[Field]
		public DORSANEXEntitySet<MediaFile> MediaFiles { get; private set; }

		/// <summary>
		/// HasMedia counts these links as media unless their DocumentType is ControlProgram.
		/// </summary>
		[Field]
		public DORSANEXEntitySet<JobDocumentLink> DocumentLinks { get; private set; }

		/// <summary>
		/// Paired with JobTag.Owner, and removing the job cascades to its tags.
		/// </summary>
		[Field, Association(PairTo = "Owner", OnTargetRemove = OnRemoveAction.Deny, OnOwnerRemove = OnRemoveAction.Cascade)]
		public DORSANEXEntitySet<JobTag> Tags { get; private set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Deny)]
		public DorsanexUser UnorderedStartApprovedByUser { get; set; }

		[Field, Association(OnTargetRemove = OnRemoveAction.Deny)]
		public DorsanexUser UnfinishedCompletionApprovedByUser { get; set; }

        [Field(Nullable = true)]
		public int? ChannelNumber { get; set; }

        /// <summary>
        /// Reason, comment, approver, author and time of a postponement. Nothing in this class
        /// fills or clears them when Status or SecondaryStatus changes.
        /// </summary>
        [Field]
        public OperationRunSuspendReason PosponeReason { get; set; }

        [Field]
        public string PostponeComment { get; set; }

        [Field]
        public DorsanexUser PostponeApprovedByUser { get; set; }
        
        [Field]
        public DorsanexUser PostponedBy { get; set; }

        [Field]
        public DateTimeOffset? PostponedAt { get; set; }

        /// <summary>
        /// Paired with JobOvertimeReasonDuration.Job, using the same removal rules as
        /// ProgramVersions: removing the job cascades to these durations.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(JobOvertimeReasonDuration.Job), OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Deny)]
        public DORSANEXEntitySet<JobOvertimeReasonDuration> OvertimeReasonDurations { get; set; }

        [Field]
        public string OvertimeComment { get; set; }

        /// <summary>
        /// Indicates if this job was imported from an external system
        /// </summary>
        public bool IsImported => ExternalIdentifier != null;

        /// <summary>
        /// Describes the allowed states in job state chart
        /// Key: state we transition from
        /// Value: states we can transition to
        /// </summary>
        public static Dictionary<(JobStatus, SecondaryJobStatus), (JobStatus, SecondaryJobStatus)[]> AllowedStatusTransitions =
            new Dictionary<(JobStatus, SecondaryJobStatus), (JobStatus, SecondaryJobStatus)[]>
            {
                //Ready, none secondary
                {
                    (JobStatus.Ready, SecondaryJobStatus.None),
                    new[]
                    {
                        (JobStatus.Ready, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.None)
                    }
                },
                //In Progress, no secondary
                {
                    (JobStatus.InProgress, SecondaryJobStatus.None),
                    new[]
                    {
                        (JobStatus.Ready, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.NC),
                        (JobStatus.Completed, SecondaryJobStatus.None)
                    }
                    
                },
                //NC, in progress
                {
                    (JobStatus.InProgress, SecondaryJobStatus.NC),
                    new[]
                    {
                        (JobStatus.Ready, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.None),
                        (JobStatus.Completed, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.Postponed)
                    }

                },
                //Postponed, in progress
                {
                    (JobStatus.InProgress, SecondaryJobStatus.Postponed),
                    new[]
                    {
                        (JobStatus.Ready, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.None),
                        (JobStatus.InProgress, SecondaryJobStatus.NC)
                    }
                },
                //Completed, no secondary
                {
                    (JobStatus.Completed, SecondaryJobStatus.None),
                    new[]
                    {
                        (JobStatus.Completed, SecondaryJobStatus.None),
                        (JobStatus.Completed, SecondaryJobStatus.Accepted),
                        (JobStatus.Closed, SecondaryJobStatus.None),
                        (JobStatus.Closed, SecondaryJobStatus.Approved)
                    }
                },
                //Completed, Accepted
                {
                    (JobStatus.Completed, SecondaryJobStatus.Accepted),
                    new[]
                    {
                        (JobStatus.Completed, SecondaryJobStatus.None),
                        (JobStatus.Closed, SecondaryJobStatus.None),
                        (JobStatus.Closed, SecondaryJobStatus.Approved)
                    }
                },
                //Closed, no secondary
                {
                    (JobStatus.Closed, SecondaryJobStatus.None),
                    new (JobStatus, SecondaryJobStatus)[]{ }
                },
                //Closed, approved
                {
                    (JobStatus.Closed, SecondaryJobStatus.Approved),
                    new (JobStatus, SecondaryJobStatus)[]{ }
                },
                // The states JobService moves a job through: scheduled on a work center (or put back to new),
                // postponed and hidden, started, paused and resumed, completed (or completed to be rescheduled).
                {
                    (JobStatus.New, SecondaryJobStatus.None),
                    new[]
                    {
                        (JobStatus.New, SecondaryJobStatus.None),
                        (JobStatus.Scheduled, SecondaryJobStatus.None)
                    }
                },
                {
                    (JobStatus.Scheduled, SecondaryJobStatus.None),
                    new[]
                    {
                        (JobStatus.New, SecondaryJobStatus.None),
                        (JobStatus.Scheduled, SecondaryJobStatus.None),
                        (JobStatus.Scheduled, SecondaryJobStatus.Postponed),
                        (JobStatus.Started, SecondaryJobStatus.None)
                    }
                },
                {
                    (JobStatus.Scheduled, SecondaryJobStatus.Postponed),
                    new[]
                    {
                        (JobStatus.New, SecondaryJobStatus.None),
                        (JobStatus.Scheduled, SecondaryJobStatus.None),
                        (JobStatus.Scheduled, SecondaryJobStatus.Postponed),
                        (JobStatus.Scheduled, SecondaryJobStatus.PostponedHidden),
                        (JobStatus.Started, SecondaryJobStatus.None)
                    }
                },
                {
                    (JobStatus.Scheduled, SecondaryJobStatus.PostponedHidden),
                    new[]
                    {
                        (JobStatus.New, SecondaryJobStatus.None),
                        (JobStatus.Scheduled, SecondaryJobStatus.None)
                    }
                },
                {
                    (JobStatus.Started, SecondaryJobStatus.None),
                    new[]
                    {
                        (JobStatus.Started, SecondaryJobStatus.None),
                        (JobStatus.Started, SecondaryJobStatus.Paused),
                        (JobStatus.Completed, SecondaryJobStatus.None),
                        (JobStatus.Completed, SecondaryJobStatus.Rescheduled)
                    }
                },
                {
                    (JobStatus.Started, SecondaryJobStatus.Paused),
                    new[]
                    {
                        (JobStatus.Started, SecondaryJobStatus.None),
                        (JobStatus.Completed, SecondaryJobStatus.None),
                        (JobStatus.Completed, SecondaryJobStatus.Rescheduled)
                    }
                },
                {
                    (JobStatus.Completed, SecondaryJobStatus.Rescheduled),
                    new (JobStatus, SecondaryJobStatus)[]{ }
                }
            };

        /// <summary>
        /// Parameterless constructor for derived job kinds; every field keeps its default.
        /// </summary>
        protected Job()
		{
		}

        /// <summary>
        /// Hands the ORM session and entity state to the base, so a derived job is created or
        /// loaded within that session.
        /// </summary>
        protected Job(Session session, EntityState state)
			: base(session, state)
		{
		}

        /// <summary>
        /// Serialization constructor that passes info and context to the base, so a derived job can
        /// be restored from serialized data.
        /// </summary>
        protected Job(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}	
}
