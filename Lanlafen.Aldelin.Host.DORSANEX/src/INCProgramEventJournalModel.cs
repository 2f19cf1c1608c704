/*
 * NC program event journal row: work centers, channel, main program name and status, driver and
 * event ids, and timestamp.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface INCProgramEventJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    int Channel { get; set; }
    string MainProgram { get; set; }
    MachineProgramStatus Status { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
}
