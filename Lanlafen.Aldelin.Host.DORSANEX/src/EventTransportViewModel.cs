/*
 * Wraps an event transport description for display, tagging it with the server name and the
 * transport kind as text.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class EventTransportViewModel
{
    public string TransportType { get; set; }
    public EventTransportInfo EventTransportInfo { get; set; }
    public string ServerName { get; set; }

    public EventTransportViewModel(string serverName, EventTransportInfo eventTransportInfo)
    {
        ServerName = serverName;
        // The transport kind is turned into text once here and is not recomputed if Transport
        // changes later.
        TransportType = eventTransportInfo.Transport.ToString();
        EventTransportInfo = eventTransportInfo;
    }
}
