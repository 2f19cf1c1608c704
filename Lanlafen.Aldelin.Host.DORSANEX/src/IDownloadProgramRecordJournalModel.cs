/*
 * Program download journal row: work centers, driver and event ids, time, program name, channel,
 * related processing record text and text check result.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDownloadProgramRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    string ControlProgramName { get; set; }
    int Channel { get; set; }
    string ProcessingProgramRecord { get; set; }
    ProgramTextCheckResult ProgramTextCheckResult { get; set; }
}
