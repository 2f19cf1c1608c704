/*
 * Wraps a machine-mode record as an event-log model, adding the mode to the identity and period
 * fields that the base constructor takes.
 */
using System;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineModeRecordModel : EventLogBaseAbstractModel
    {
        public MachineMode Mode { get; private set; }

        public MachineModeRecordModel(long id, Guid driverIdentifier, Guid driverStateIdentifier, int number, DateTimeOffset startDate, DateTimeOffset? endDate, MachineMode mode)
            : base(id, driverIdentifier, driverStateIdentifier, number, startDate, endDate)
        {
            Mode = mode;
        }

        /// <summary>
        /// Every instance reports this fixed id, and the setter discards any value.
        /// </summary>
        public override string EventLogId { get => "MachineModeRecord"; internal set { } }
    }
}
