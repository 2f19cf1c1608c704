/*
 * Machine statistics event journal row: work centers, channel, total machined-part count,
 * power-on, automatic-operation and cutting durations, driver and event ids, and timestamp.
 */
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IMachineStatisticsEventJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    int Channel { get; set; }
    int TotalNumberOfMachinedParts { get; set; }
    TimeSpan PowerOnPeriod { get; set; }
    TimeSpan AutomaticOperationTime { get; set; }
    TimeSpan CuttingTime { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
}
