/*
 * Describes a machine mode event journal row stamped with a single TimeStamp. It carries mode,
 * channel, work centers, and driver and driver state identifiers.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IMachineModeEventJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    MachineMode Mode { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid DriverStateIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    int Channel { get; set; }
}
