/*
 * Describes a message event journal row with two separate type fields drawn from different enums,
 * MachineMessageType and MessageType. It also holds code, text, category, device class, number and
 * driver identifiers.
 */
using System;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX;

namespace Lanlafen.DORSANEX.Host.Journals;

public interface IMessageEventJournalModel : IModelWithId
{
    IdNameModel[] WorkCenters { get; set; }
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
    /// <summary>
    /// Only the end stamp is nullable; TimeStamp always carries a value.
    /// </summary>
    DateTimeOffset? EndTimeStamp { get; set; }
}
