/*
 * Journal row for one work center's switched-off statistics: machined part count, power-on,
 * automatic operation and cutting durations, and the related downtime event id.
 */
using DORSANEX.Core.Contracts;
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class WorkCenterSwitchedOffStatisticRecordJournalViewModel: IIdContainer, IWorkCenterSwitchedOffStatisticRecordJournalModel
    {
        public long Id { get; set; }
        public int TotalNumberOfMachinedParts { get; set; }
        public TimeSpan PowerOnPeriod { get; set; }
        public TimeSpan AutomaticOperationTime { get; set; }
        public TimeSpan CuttingTime { get; set; }
        public long DowntimeEventId { get; set; }
    }
}
