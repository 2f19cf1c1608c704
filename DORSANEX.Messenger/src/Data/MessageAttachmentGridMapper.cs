using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Domain;

namespace DORSANEX.Messenger.Data;

/// <summary>
/// An attachment as a grid row: its size instead of its content.
/// </summary>
public class MessageAttachmentGridMapper : MapperBase<MessageAttachment, MessageAttachmentGrid>
{
	protected override Expression<Func<MessageAttachment, MessageAttachmentGrid>> MapExpression =>
		x => new MessageAttachmentGrid
		{
			Id = x.Id,
			MessageId = x.Message.Id,
			FileName = x.FileName,
			Size = x.Data.Length
		};
}
