/*
 * Projects MessageDelivery entities to delivery DTOs, flattening the parent message to its id. It
 * is the reverse of what MessageDeliveryFactory copies in.
 */
namespace DORSANEX.Messenger.Domain
{
    public class MessageDeliveryMapper: Core.DO.Repository.MapperBase<MessageDelivery, Dto.MessageDelivery>
    {
        /// <summary>
        /// Kept as an expression tree rather than a delegate, so a LINQ query provider can
        /// translate the projection. For example, x.Message.Id reads the parent's key without
        /// loading other message fields.
        /// </summary>
        protected override System.Linq.Expressions.Expression<Func<MessageDelivery, Dto.MessageDelivery>> MapExpression 
            => x => new Dto.MessageDelivery
            {
                Id = x.Id,
                MessageId = x.Message.Id,
                UserId = x.UserId,
                Contact = x.Contact,
                Transport = x.Transport, 
                QueuedTime = x.QueuedTime,
                DeliveryTime = x.DeliveryTime,
                SendDuration = x.SendDuration,
                DeliveryStatus = x.DeliveryStatus,
                DeliveryError = x.DeliveryError
            };
    }
}
