/*
 * Turns delivery DTOs into MessageDelivery entities. ConstructEntity makes an empty entity in the
 * session, and InternalUpdate copies every DTO field onto it, resolving the parent message by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Messenger.Domain
{
    public class MessageDeliveryFactory : EntityFactoryBase<MessageDelivery, Dto.MessageDelivery>
    {
        protected override MessageDelivery ConstructEntity(Dto.MessageDelivery dto)
        {
            return new MessageDelivery(Session);
        }

        /// <summary>
        /// The isCreation flag is not read, so a creation and an update copy the same fields. Id is
        /// never written here because its setter is private.
        /// </summary>
        protected override void InternalUpdate(MessageDelivery entity, Dto.MessageDelivery dto, bool isCreation)
        {
            // Resolves the parent Message by the DTO's MessageId in the current session. This
            // links the delivery into that message's Deliveries set.
            entity.Message = Session.Query.Single<Message>(dto.MessageId);
            entity.UserId = dto.UserId;
            entity.Contact = dto.Contact;
            entity.Transport = dto.Transport;
            entity.QueuedTime = dto.QueuedTime;
            entity.DeliveryTime = dto.DeliveryTime;
            entity.SendDuration = dto.SendDuration;
            entity.DeliveryStatus = dto.DeliveryStatus;
            entity.DeliveryError = dto.DeliveryError;
        }

        public MessageDeliveryFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
