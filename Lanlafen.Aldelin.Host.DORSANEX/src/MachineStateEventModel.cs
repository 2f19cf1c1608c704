/*
 * Represents a machine-state event for the event log, carrying its state type on top of the base
 * identity and period fields. The type drives both the per-type event log id and the name-based
 * field lookup.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [TitleAttribute("title_machineStateRecordSignals")]
    public class MachineStateEventModel : EventLogBaseAbstractModel, IStateRecordModel
    {
        [TitleAttribute("title_reasonType")]
        public MachineStateType Type { get; private set; }

        public override string EventLogId
        {
            // The id is the prefix followed by Type's enum name, so each state type gets its own
            // id; the setter ignores assignments.
            get => $"MachineStateEvent{Type}";
            internal set { }
        }

        /// <summary>
        /// Only the name "Type" resolves; any other name, null included, falls to the default
        /// branch and throws.
        /// </summary>
        public override object GetFieldValue(string fieldName)
        {
            switch (fieldName)
            {
                case nameof(Type):
                    return Type;
                default:
                    throw new ArgumentOutOfRangeException(nameof(fieldName), fieldName, "Unknown field");
            }
        }

        public MachineStateEventModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate, MachineStateType type)
            : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
        {
            Type = type;
        }
    }
}
