/*
 * Read-only snapshot of a machine state record that renames Number to ChannelNumber and Type to
 * State; later changes to the record, such as a new end date, are not reflected here.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineStateRecordThinModel
{
    public long Id { get; }

    public Guid DriverIdentifier { get; }

    public int ChannelNumber { get; }

    public MachineStateType State { get; }

    public DateTimeOffset StartDate { get; }

    public DateTimeOffset? EndDate { get; }

    public MachineStateRecordThinModel(MachineStateRecord record)
    {
        Id = record.Id;
        DriverIdentifier = record.DriverIdentifier;
        ChannelNumber = record.Number;
        State = record.Type;
        StartDate = record.StartDate;
        EndDate = record.EndDate;
    }
}
