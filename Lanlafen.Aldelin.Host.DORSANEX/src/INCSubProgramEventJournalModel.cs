/*
 * NC subprogram event journal row: work centers, driver and event ids, subprogram name, timestamp
 * and channel.
 */
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface INCSubProgramEventJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    string SubProgram { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    int Channel { get; set; }
}
