/*
 * Describes a machine state journal row that runs from StartDate to a nullable EndDate. It carries
 * state type, channel, work centers, and driver and event identifiers.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IMachineStateRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    MachineStateType Type { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    int Channel { get; set; }
}
