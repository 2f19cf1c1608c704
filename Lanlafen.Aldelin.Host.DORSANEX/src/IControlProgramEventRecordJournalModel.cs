/*
 * Row shape for the control-program event journal: linked work centers, program version and
 * source, driver and channel, event time, optional file modification time, and acceptance,
 * activation, status, user and message fields.
 */
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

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
