namespace DORSANEX.Messenger.Client.Models;

/// <summary>
/// A message to send: the same subject and body go to every recipient, each over its own transport.
/// </summary>
public class Message
{
	public long					Id			{ get; set; }
	public string				Subject		{ get; set; }
	public string				Body		{ get; set; }
	public string				Source		{ get; set; }
	public string				Metadata	{ get; set; }
	public Recipient[]			Recipients	{ get; set; }
}
