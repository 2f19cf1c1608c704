/*
 * Stores one journal entry for a machine state on a numbered channel: the state type, the driver
 * and driver state it came from, and the time interval it covers. The constructor sets everything
 * except EndDate, and SetEndDate fills that in later. Every property reads and writes through the
 * base class's field accessors by name.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The first index is keyed on channel, driver and interval and carries the listed fields as
    /// included columns, so queries needing only those fields can be answered from the index alone.
    /// </summary>
    [HierarchyRoot]
    [Index(nameof(Number), nameof(DriverIdentifier), nameof(StartDate), nameof(EndDate), IncludedFields = [nameof(Type), nameof(DriverStateIdentifier), nameof(VersionId), nameof(CreatedOn), nameof(CreatedBy)])]
    [Index(nameof(EndDate))]
    [Title("title_machineStateRecord")]
    public sealed class MachineStateRecord : JournalBase
    {
        [Field]
        [Title("title_reasonType")]
        public MachineStateType Type
        {
            get => GetFieldValue<MachineStateType>(nameof(Type));
            // The private setter means Type can only be set by the constructor.
            private set => SetFieldValue(nameof(Type), value);
        }
        [Field]
        [Title("title_channel")]
        public int Number
        {
            get => GetFieldValue<int>(nameof(Number));
            // Number is the only property with a public setter, so the channel can be reassigned
            // after creation.
            set => SetFieldValue(nameof(Number), value);
        }
        [Field]
        [Title("title_driverIdentifier")]
        public Guid DriverIdentifier
        {
            get => GetFieldValue<Guid>(nameof(DriverIdentifier));
            private set => SetFieldValue(nameof(DriverIdentifier), value);
        }
        [Field]
        [Title("title_eventIdentifier")]
        public Guid DriverStateIdentifier
        {
            get => GetFieldValue<Guid>(nameof(DriverStateIdentifier));
            private set => SetFieldValue(nameof(DriverStateIdentifier), value);
        }
        [Field]
        [Title("title_startDate")]
        public DateTimeOffset StartDate
        {
            get => GetFieldValue<DateTimeOffset>(nameof(StartDate));
            private set => SetFieldValue(nameof(StartDate), value);
        }
        [Field]
        [Title("title_endDate")]
        public DateTimeOffset? EndDate
        {
            get => GetFieldValue<DateTimeOffset?>(nameof(EndDate));
            // EndDate can only be set from outside through SetEndDate, which accepts a value but
            // cannot clear it back to null.
            private set => SetFieldValue(nameof(EndDate), value);
        }
        public void SetEndDate(DateTimeOffset endDate) => EndDate = endDate;
        /// <summary>
        /// Being internal, this constructor can only be called from this assembly.
        /// </summary>
        internal MachineStateRecord(MachineStateType type, int number, Guid driverIdentifier, Guid driverStateIdentifier, DateTimeOffset startDate)
        {
            Type = type;
            DriverIdentifier = driverIdentifier;
            DriverStateIdentifier = driverStateIdentifier;
            StartDate = startDate;
            Number = number;
        }

        /// <summary>
        /// Used by the ORM and the pipeline's entity factory, so none of the constructor values are set.
        /// </summary>
        private MachineStateRecord(Session session)
            : base(session)
        {
        }
    }
}
