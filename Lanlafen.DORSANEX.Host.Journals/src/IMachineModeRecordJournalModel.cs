/*
 * Describes a machine mode journal row that spans a StartDate and a nullable EndDate. It carries
 * mode, channel, work centers, and driver and driver state identifiers.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IMachineModeRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    MachineMode Mode { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid DriverStateIdentifier { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    int Channel { get; set; }
}
