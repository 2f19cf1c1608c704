/*
 * Event log model for a machine mode record: it passes the shared identity and time fields to
 * EventLogBaseAbstractModel, fixes the device class to machine and stores the given mode.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class MachineModeRecordModel : EventLogBaseAbstractModel
{
    public override string StateName => "Machine mode";

    public MachineModeRecordModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, MachineMode mode, DateTimeOffset? endDate = default)
        : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
    {
        Class = DriverDeviceClass.Machine;
        Mode = mode;
    }
    /// <summary>
    /// The internal setter discards any assigned value, so the id always reads "MachineModeRecord".
    /// </summary>
    public override string EventLogId { get => "MachineModeRecord"; internal set {} }

    public override int Order => 4;
}
