/*
 * Describes a machine state event journal row stamped with one TimeStamp. It carries state type,
 * channel, work centers, and driver and event identifiers.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IMachineStateEventJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    MachineStateType Type { get; set; }
    int Channel { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
}
