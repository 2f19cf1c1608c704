/*
 * Flat journal row for one machine mode event; it meets the class, interface and constructor
 * constraints of MachineModeEventJournalMapper.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineModeEventJournalViewModel : IIdContainer, IMachineModeEventJournalModel
    {
        public long Id { get; set; }
        /// <summary>
        /// The mapper never sets WorkCenters, so it remains null until other code assigns it.
        /// </summary>
        public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
        public MachineMode Mode { get; set; }
        public Guid DriverIdentifier { get; set; }
        public Guid DriverStateIdentifier { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public int Channel { get; set; }
    }
}
