/*
 * Subprogram record journal row: work centers, driver and event ids, subprogram name, start,
 * optional end and channel.
 */
using Lanlafen.DORSANEX.Host.Contracts;
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface ISubProgramRecordJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    string SubProgram { get; set; }
    DateTimeOffset StartDate { get; set; }
    DateTimeOffset? EndDate { get; set; }
    int Channel { get; set; }
}
