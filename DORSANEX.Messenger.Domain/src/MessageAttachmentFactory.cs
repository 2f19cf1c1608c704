/*
 * Turns attachment DTOs into MessageAttachment entities. ConstructEntity makes an empty entity in
 * the factory's session, and InternalUpdate then copies the DTO's fields onto it, resolving the
 * parent message from its id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Domain
{
    public class MessageAttachmentFactory : EntityFactoryBase<MessageAttachment, Dto.MessageAttachment>
    {
        protected override MessageAttachment ConstructEntity(Dto.MessageAttachment dto)
        {
            return new MessageAttachment(Session);
        }

        protected override void InternalUpdate(MessageAttachment entity, Dto.MessageAttachment dto, bool isCreation)
        {
            entity.Data = dto.Data;
            // The parent Message is looked up by the DTO's MessageId in the same session.
            // Assigning it also adds the attachment to that message's Attachments set.
            entity.Message = Session.Query.Single<Message>(dto.MessageId);
            entity.FileName = dto.FileName;
            entity.Data = dto.Data;
            entity.MediaType = dto.MediaType;
        }

        public MessageAttachmentFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
