/*
 * One delivery target, pairing a transport type with a user and contact string.
 */
namespace DORSANEX.Messenger.Client.Models;

public class Recipient
{
	public long					Id		 { get; set; }
	public MessageTransportType	Transport{ get; set; }
	public long					UserId	 { get; set; }
	public string				Contact	 { get; set; }
}
