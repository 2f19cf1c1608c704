/*
 * Machine statistics captured for a switched-off work center, linked to a downtime event by id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IWorkCenterSwitchedOffStatisticRecordJournalModel : IModelWithId
{
    int TotalNumberOfMachinedParts { get; set; }
    TimeSpan PowerOnPeriod { get; set; }
    TimeSpan AutomaticOperationTime { get; set; }
    TimeSpan CuttingTime { get; set; }
    long DowntimeEventId { get; set; }
}
