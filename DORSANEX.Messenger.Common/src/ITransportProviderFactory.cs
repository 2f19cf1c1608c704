/*
 * Contract that returns the IMessageTransport matching a given transport type.
 */
using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Common;

public interface ITransportProviderFactory
{
    IMessageTransport GetTransport(MessageTransportType messageTransportType);
}
