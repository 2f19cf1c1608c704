/*
 * Describes a program download journal row. It carries work centers, driver and event identifiers,
 * a timestamp, the program name and channel, a processing program record held as a string, and a
 * program text check result.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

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
