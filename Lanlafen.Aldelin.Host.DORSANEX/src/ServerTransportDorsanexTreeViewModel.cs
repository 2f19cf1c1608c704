/*
 * Tree node for one event transport of a server, keyed by the transport's identifier and labelled
 * with its name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Элемент дерева системы - транспорт сервера
    /// </summary>
    public class ServerTransportDorsanexTreeViewModel : BaseDorsanexTreeViewModel
    {
        public Guid TransportIdentifier  { get; set; }
        public bool HasItems { get; set; }

        public ServerTransportDorsanexTreeViewModel(string serverName, long serverId, EventTransportInfo eventTransportInfo) 
            : base(eventTransportInfo.TransportIdentifier.ToString(), eventTransportInfo.Name, Types.ServerTransport, serverName, serverId)
        {
            TransportIdentifier = eventTransportInfo.TransportIdentifier;
            // HasItems starts false, and nothing in this class sets it to true.
            HasItems = false;
        }
    }
}
