using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Messenger.Domain;

public class MessageAttachmentMapper : MapperBase<MessageAttachment, Dto.MessageAttachment>
{
    /// <summary>
    /// The file content travels with every mapped attachment.
    /// </summary>
    protected override Expression<Func<MessageAttachment, Dto.MessageAttachment>> MapExpression =>
        x => new Dto.MessageAttachment
        {
            Id = x.Id,
            MessageId = x.Message.Id,
            FileName = x.FileName,
            MediaType = x.MediaType,
            Data = x.Data
        };
}
