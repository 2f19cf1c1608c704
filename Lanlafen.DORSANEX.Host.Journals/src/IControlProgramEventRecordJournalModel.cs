/*
 * Describes a control program event journal row: work centers, program version and source, job
 * document link, channel, driver identifier, acceptance and activation flags, user, status and
 * message. FileModificationDate is nullable while TimeStamp is not, so readers of this model must
 * handle a missing modification date.
 */
using System;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IControlProgramEventRecordJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
    ControlProgramVersionTextModel ControlProgramVersion { get; set; }
    string JobDocumentLink { get; set; }
    ControlProgramSource ControlProgramSource { get; set; }
    int Channel { get; set; }
    Guid DriverIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    DateTimeOffset? FileModificationDate { get; set; }
    bool IsAccepted { get; set; }
    string User { get; set; }
    ControlProgramEventRecordStatus Status { get; set; }
    bool IsActivated { get; set; }
    string Message { get; set; }
}
