using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Validation;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// One row per control program run on a driver channel. The descending StartDate index lets the
    /// latest run for a driver and channel be found without a sort.
    /// </summary>
    [HierarchyRoot]
    [Title("title_processingProgramRecord")]
    [Index(nameof(DriverIdentifier), nameof(Number), nameof(StartDate), nameof(EndDate))]
    [Index(nameof(EndDate))]
    [Index(nameof(DriverIdentifier), nameof(Number), nameof(StartDate) + ":DESC")]
    public sealed class ProcessingProgramRecord : JournalBase
    {
        /// <summary>
        /// Gets or sets the driver identifier.
        /// </summary>
        [Field]
        [Title("title_driverIdentifier")]
        public Guid DriverIdentifier
        {
            get => (Guid)GetFieldValue(nameof(DriverIdentifier));
            set => SetFieldValue(nameof(DriverIdentifier), value);
        }
        /// <summary>
        /// Gets or sets the driver state identifier.
        /// </summary>
        [Field]
        [Title("title_eventIdentifier")]
        public Guid DriverStateIdentifier
        {
            get => (Guid)GetFieldValue(nameof(DriverStateIdentifier));
            set => SetFieldValue(nameof(DriverStateIdentifier), value);
        }
        /// <summary>
        /// Gets of sets the channel number.
        /// </summary>
        [Field]
        [Title("title_channel")]
        public int Number
        {
            get => (int)GetFieldValue(nameof(Number));
            set => SetFieldValue(nameof(Number), value);
        }
        /// <summary>
        /// Gets or sets the main control program name.
        /// </summary>
        [Field]
        [Title("title_mainProgram")]
        public string MainProgram
        {
            get => (string)GetFieldValue(nameof(MainProgram));
            set => SetFieldValue(nameof(MainProgram), value);
        }
        /// <summary>
        /// Gets or sets the state changed events belong to this record.
        /// </summary>
        [Field]
        [Title("title_items")]
        [Association(PairTo = "Record", OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
        public EntitySet<ProcessingProgramRecordItem> Items
        {
            get => (EntitySet<ProcessingProgramRecordItem>)GetFieldValue(nameof(Items));
            private set => SetFieldValue(nameof(Items), value);
        }
        /// <summary>
        /// Gets or sets the date and time of the work has begun on the machine.
        /// </summary>
        [Field]
        [Title("title_startDate")]
        public DateTimeOffset StartDate
        {
            get => (DateTimeOffset)GetFieldValue(nameof(StartDate));
            set => SetFieldValue(nameof(StartDate), value);
        }

        /// <summary>
        /// Gets or sets the date and time of the work has end on the machine.
        /// </summary>
        [Field]
        [Title("title_endDate")]
        public DateTimeOffset? EndDate
        {
            get => (DateTimeOffset?)GetFieldValue(nameof(EndDate));
            set => SetFieldValue(nameof(EndDate), value);
        }

        /// <summary>
        /// Gets or sets the total time spent on the control program.
        /// </summary>
        [Field]
        [Title("title_totalTime")]
        public TimeSpan? TotalTime
        {
            get => (TimeSpan?)GetFieldValue(nameof(TotalTime));
            set => SetFieldValue(nameof(TotalTime), value);
        }
        /// <summary>
        /// Gets or sets the total machine time spent on the control program.
        /// </summary>
        [Field]
        [Title("title_machineTime")]
        public TimeSpan? MachineTime
        {
            get => (TimeSpan?)GetFieldValue(nameof(MachineTime));
            set => SetFieldValue(nameof(MachineTime), value);
        }

        /// <summary>
        /// Gets or sets the final <see cref="MachineProgramStatus"/>.
        /// </summary>
        [Field]
        [Title("title_finalStatus")]
        public MachineProgramStatus? FinalStatus
        {
            get => (MachineProgramStatus?)GetFieldValue(nameof(FinalStatus));
            set => SetFieldValue(nameof(FinalStatus), value);
        }
        /// <summary>
        /// Gets or sets suitable version of control program for this program.
        /// </summary>
        [Field]
        [Title("title_suitableVersionsOfControlProgram")]
        [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
        public EntitySet<VersionOfControlProgram> SuitableVersionsOfControlProgram
        {
            get => (EntitySet<VersionOfControlProgram>)GetFieldValue(nameof(SuitableVersionsOfControlProgram));
            private set => SetFieldValue(nameof(SuitableVersionsOfControlProgram), value);
        }
        /// <summary>
        /// Gets or sets version of control program for this program.
        /// </summary>
        [Field]
        [Title("title_versionOfControlProgram")]
        [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
        public VersionOfControlProgram VersionOfControlProgram
        {
            get => (VersionOfControlProgram)GetFieldValue(nameof(VersionOfControlProgram));
            set => SetFieldValue(nameof(VersionOfControlProgram), value);
        }
        /// <summary>
        /// Product version for this program.
        /// </summary>
        [Field]
        [Title("title_productVersion")]
        [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
        public ProductVersion ProductVersion
        {
            get => (ProductVersion)GetFieldValue(nameof(ProductVersion));
            set => SetFieldValue(nameof(ProductVersion), value);
        }
        /// <summary>
        /// Technology version.
        /// </summary>
        [Field]
        [Title("title_technology")]
        [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
        public TechnologyVersion TechnologyVersion
        {
            get => (TechnologyVersion)GetFieldValue(nameof(TechnologyVersion));
            set => SetFieldValue(nameof(TechnologyVersion), value);
        }
        /// <summary>
        /// Actual assessment time.
        /// </summary>
        [Field]
        [Title("title_assessmentTime")]
        public TimeSpan? AssessmentTime
        {
            get => (TimeSpan?)GetFieldValue(nameof(AssessmentTime));
            set => SetFieldValue(nameof(AssessmentTime), value);
        }
        /// <summary>
        /// Technology operation.
        /// </summary>
        [Field]
        [Title("title_technologyOperation")]
        [Association(OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
        public TechnologyOperation Operation
        {
            get => (TechnologyOperation)GetFieldValue(nameof(Operation));
            set => SetFieldValue(nameof(Operation), value);
        }
        /// <summary>
        /// Gets or sets the tag for control program version.
        /// </summary>
        [Field]
        [Title("title_tagControlProgram")]
        public string ControlProgramTag
        {
            get => (string)GetFieldValue(nameof(ControlProgramTag));
            set => SetFieldValue(nameof(ControlProgramTag), value);
        }
        /// <summary>
        /// Gets or sets the tag for product version.
        /// </summary>
        [Field]
        [Title("title_tagProduct")]
        public string ProductTag
        {
            get => (string)GetFieldValue(nameof(ProductTag));
            set => SetFieldValue(nameof(ProductTag), value);
        }
        /// <summary>
        /// Gets or sets the tag for technology version.
        /// </summary>
        [Field]
        [Title("title_tagTechnology")]
        public string TechnologyTag
        {
            get => (string)GetFieldValue(nameof(TechnologyTag));
            set => SetFieldValue(nameof(TechnologyTag), value);
        }
        /// <summary>
        /// Opens a run: EndDate, times, final status and tags stay unset until the run is updated.
        /// The version, product, technology and operation links may be null, as the shorter
        /// overload passes.
        /// </summary>
        public ProcessingProgramRecord(
            Guid driverIdentifier,
            Guid driverStateIdentifier,
            string mainProgram,
            TechnologyVersion technologyVersion,
            VersionOfControlProgram programVersion,
            ProductVersion productVersion,
            TechnologyOperation operation,
            DateTimeOffset timeStamp,
            int channel)
        {
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            MainProgram = mainProgram;
            StartDate = timeStamp;
            Number = channel;
            TechnologyVersion = technologyVersion;
            ProductVersion = productVersion;
            VersionOfControlProgram = programVersion;
            Operation = operation;
        }
        /// <summary>
        /// Used when the run cannot yet be linked to a technology, product, program version or
        /// operation; all four links start null.
        /// </summary>
        public ProcessingProgramRecord(Guid driverIdentifier, Guid driverStateIdentifier, string mainProgram, DateTimeOffset timeStamp, int number)
            : this(driverIdentifier, driverStateIdentifier, mainProgram, null, null, null, null, timeStamp, number)
        {
        }

        /// <summary>
        /// Used by the ORM and the pipeline's entity factory, so none of the constructor values are set.
        /// </summary>
        private ProcessingProgramRecord(Session session)
            : base(session)
        {
        }
    }

    /// <summary>
    /// Program state changed event.
    /// </summary>
    [HierarchyRoot]
    public class ProcessingProgramRecordItem : DORSANEXDomainObject
    {
        /// <summary>
        /// Gets or sets parent record item.
        /// </summary>
        [Field(Nullable = false)]
        [NotNullConstraint]
        public ProcessingProgramRecord Record
        {
            get => (ProcessingProgramRecord)GetFieldValue(nameof(Record));
            private set => SetFieldValue(nameof(Record), value);
        }

        /// <summary>
        /// Gets or sets status property.
        /// </summary>
        [Field]
        public MachineProgramStatus Status
        {
            get => (MachineProgramStatus)GetFieldValue(nameof(Status));
            set => SetFieldValue(nameof(Status), value);
        }

        /// <summary>
        /// Gets or sets date and time this event happened.
        /// </summary>
        [Field]
        public DateTimeOffset Date
        {
            get => (DateTimeOffset)GetFieldValue(nameof(Date));
            set => SetFieldValue(nameof(Date), value);
        }
        public ProcessingProgramRecordItem(Lanlafen.DORSANEX.Contracts.MachineProgramStatus status, DateTimeOffset date)
        {
            Status = status;
            Date = date;
        }
        /// <summary>
        /// Copies the status and event time from a driver program event; the item still has to be
        /// added to a record's Items before it can be validated.
        /// </summary>
        public ProcessingProgramRecordItem(NCProgramEvent programEvent)
        {
            Status = programEvent.Status;
            Date = programEvent.TimeStamp;
        }

        /// <summary>
        /// Used by the ORM and the pipeline's entity factory, so none of the constructor values are set.
        /// </summary>
        private ProcessingProgramRecordItem(Session session)
            : base(session)
        {
        }
    }
}
