/*
 * Machine message journal row: work centers, two type fields, code, text, category, device class,
 * number, driver and driver-state ids, a start timestamp and an optional end timestamp.
 */
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IMessageEventJournalModel : IModelWithId
{
    Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }
    MachineMessageType Type { get; set; }
    MessageType MessageType { get; set; }
    string Code { get; set; }
    string Text { get; set; }
    string Category { get; set; }
    DriverDeviceClass Class { get; set; }
    int Number { get; set; }
    Guid DriverIdentifier { get; set; }
    Guid DriverStateIdentifier { get; set; }
    DateTimeOffset TimeStamp { get; set; }
    DateTimeOffset? EndTimeStamp { get; set; }
}
