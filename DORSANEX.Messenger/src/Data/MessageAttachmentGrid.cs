/*
 * Grid row for one attachment: its id, owning message, file name and size.
 */
namespace DORSANEX.Messenger.Data;

public class MessageAttachmentGrid
{
	public required long Id { get; init; }
	public required long MessageId { get; init; }
	public required string FileName { get; init; }
	public required long Size { get; init; }
}
