/*
 * Creates a channel manager for a transport type, server host name and unsigned port.
 */
using Lanlafen.DORSANEX.DorsanexClient;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IDorsanexChannelManagerFactory
{
    IDorsanexChannelManager Create(ChannelType channelType, string serverHostName, uint serverPort);
}
