/*
 * Journal row for one machine mode record with a start and end time, shaped to meet the
 * constraints of MachineModeRecordJournalMapper.
 */
using System;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class MachineModeRecordJournalViewModel : IIdContainer, IMachineModeRecordJournalModel
    {
        public long Id { get; set; }
        /// <summary>
        /// The mapper does not fill WorkCenters; it stays null unless set elsewhere.
        /// </summary>
        public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
        public MachineMode Mode { get; set; }
        public Guid DriverIdentifier { get; set; }
        public Guid DriverStateIdentifier { get; set; }
        public DateTimeOffset StartDate { get; set; }
        /// <summary>
        /// Only the end time is nullable.
        /// </summary>
        public DateTimeOffset? EndDate { get; set; }
        public int Channel { get; set; }
    }
}
