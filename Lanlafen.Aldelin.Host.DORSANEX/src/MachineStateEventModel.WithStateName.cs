/*
 * Event log model for a machine state event that is always tagged with the machine device class
 * and carries a MachineStateType. Its event log id and its Description are both derived from that
 * type. GetFieldValue gives access to fields by name and knows only Type.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX;

[Title("Title_MachineStateRecord_signals")]
public class MachineStateEventModel : EventLogBaseAbstractModel, IStateRecordModel
{
    public override string StateName => "Machine state";

    /// <summary>
    /// The id is "MachineStateEvent" followed by the string form of Type, so each type gets its own
    /// id. The empty internal setter ignores assignments.
    /// </summary>
    public override string EventLogId { get => $"MachineStateEvent{Type}"; internal set { } }

    public override int Order => 1;

    public string Description => Type.GetName();

    /// <summary>
    /// Any field name other than "Type" throws ArgumentOutOfRangeException, which carries the
    /// requested name.
    /// </summary>
    public override object GetFieldValue(string fieldName)
    {
        return fieldName switch
        {
            nameof(Type) => Type,
            _ => throw new ArgumentOutOfRangeException("fieldName", fieldName, "Unknown field")
        };
    }

    public MachineStateEventModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, MachineStateType type, DateTimeOffset? endDate = default)
        : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
    {
        Class = DriverDeviceClass.Machine;
        Type = type;
    }
}
