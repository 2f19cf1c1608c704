using DORSANEX.Messenger.Client.Models;

namespace DORSANEX.Messenger.Data;

/// <summary>
/// One message to one contact over one transport, to try the transport's settings.
/// </summary>
public class SendTestMessageDto
{
	public MessageTransportType Transport { get; set; }
	public string Contact { get; set; }
	public string Subject { get; set; }
	public string Body { get; set; }
}
