/*
 * One send's message and files; SendAsync needs Attachments non-null, possibly empty.
 */
namespace DORSANEX.Messenger.Client.Models;

public class MessageWithAttachments
{
	public Message			Message			{ get; set; }
	public Attachment[]		Attachments		{ get; set; }
}
