/*
 * Subprogram download journal row: work centers, driver and event ids, time, subprogram name and
 * channel.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDownloadSubProgramRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    string SubProgramName { get; set; }
    int Channel { get; set; }
}
