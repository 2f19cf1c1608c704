/*
 * Journal row for one machine state event, meeting the constraints of
 * MachineStateEventJournalMapper.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineStateEventJournalViewModel : IIdContainer, IMachineStateEventJournalModel
    {
        public long Id { get; set; }
        /// <summary>
        /// WorkCenters is not set by the mapper.
        /// </summary>
        public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
        public MachineStateType Type { get; set; }
        public int Channel { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public Guid DriverIdentifier { get; set; }
        /// <summary>
        /// Holds the entity's DriverStateIdentifier under a different name.
        /// </summary>
        public Guid EventIdentifier { get; set; }
    }
}
