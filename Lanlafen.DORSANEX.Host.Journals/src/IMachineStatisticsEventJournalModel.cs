/*
 * Describes a machine statistics event journal row: a machined part count and three TimeSpan
 * durations (power-on, automatic operation and cutting), plus channel, work centers, driver and
 * event identifiers and a timestamp.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IMachineStatisticsEventJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    int Channel { get; set; }
    int TotalNumberOfMachinedParts { get; set; }
    TimeSpan PowerOnPeriod { get; set; }
    TimeSpan AutomaticOperationTime { get; set; }
    TimeSpan CuttingTime { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
}
