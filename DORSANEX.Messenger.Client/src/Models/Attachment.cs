namespace DORSANEX.Messenger.Client.Models;

/// <summary>
/// A file sent along with a message; MediaType is the content type of Data.
/// </summary>
public class Attachment
{
	public string				FileName	{ get; set; }
	public string				MediaType	{ get; set; }
	public byte[]				Data		{ get; set; }
}
