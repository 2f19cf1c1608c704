/*
 * Describes a program event journal row that pairs the main program name with a
 * MachineProgramStatus at one timestamp. It also carries channel, work centers, and driver and
 * event identifiers.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface INCProgramEventJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    int Channel { get; set; }
    string MainProgram { get; set; }
    MachineProgramStatus Status { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
}
