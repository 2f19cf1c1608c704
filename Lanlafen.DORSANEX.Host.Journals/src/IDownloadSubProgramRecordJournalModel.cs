/*
 * Describes a sub-program download journal row: work centers, driver and event identifiers, a
 * timestamp, the sub-program name and channel, each with a getter and setter.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IDownloadSubProgramRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid EventIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    string SubProgramName { get; set; }
    int Channel { get; set; }
}
