/*
 * Turns message DTOs into Message entities. ConstructEntity makes an empty entity in the session,
 * and InternalUpdate copies the scalar fields onto it.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Messenger.Domain
{
    public class MessageFactory : EntityFactoryBase<Message, Dto.Message>
    {
        protected override Message ConstructEntity(Dto.Message dto)
        {
            return new Message(Session);
        }

        /// <summary>
        /// Only scalar fields are copied. Id stays with the entity, and deliveries and attachments
        /// are attached through their own factories setting their Message reference.
        /// </summary>
        protected override void InternalUpdate(Message entity, Dto.Message dto, bool isCreation)
        {
            entity.Subject = dto.Subject;
            entity.Body = dto.Body;
            entity.Source = dto.Source;
            entity.Metadata = dto.Metadata;
            entity.CreateTime = dto.CreateTime;
        }

        public MessageFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
