/*
 * Describes a sub-program event journal row: the sub-program name at one timestamp, with channel,
 * work centers, and driver and event identifiers.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface INCSubProgramEventJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    string SubProgram { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    int Channel { get; set; }
}
