/*
 * Describes a statistic row with a machined part count and power-on, automatic operation and
 * cutting durations, linked through DowntimeEventId to a downtime event.
 */
using System;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals
{
    public interface IWorkCenterSwitchedOffStatisticRecordJournalModel: IModelWithId
    {
        int TotalNumberOfMachinedParts { get; set; }
        TimeSpan PowerOnPeriod { get; set; }
        TimeSpan AutomaticOperationTime { get; set; }
        TimeSpan CuttingTime { get; set; }
        long DowntimeEventId { get; set; }
    }
}
