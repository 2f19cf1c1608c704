using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <inheritdoc cref="IMessageEventJournalModel" />
public class MessageEventJournalViewModel : IMessageEventJournalModel
{
    /// <inheritdoc />
    public long Id { get; set; }

    /// <inheritdoc/>
    public Lanlafen.DORSANEX.Host.Contracts.IdNameModel[] WorkCenters { get; set; }

    /// <inheritdoc />
    public MachineMessageType Type { get; set; }

    /// <inheritdoc />
    public MessageType MessageType { get; set; }

    /// <inheritdoc />
    public string Code { get; set; }

    /// <inheritdoc />
    public string Text { get; set; }

    /// <inheritdoc />
    public string Category { get; set; }

    /// <inheritdoc />
    public DriverDeviceClass Class { get; set; }

    /// <inheritdoc />
    public int Number { get; set; }

    /// <inheritdoc />
    public Guid DriverIdentifier { get; set; }

    /// <inheritdoc />
    public Guid DriverStateIdentifier { get; set; }

    /// <inheritdoc />
    public DateTimeOffset TimeStamp { get; set; }

    /// <inheritdoc />
    public DateTimeOffset? EndTimeStamp { get; set; }
}
