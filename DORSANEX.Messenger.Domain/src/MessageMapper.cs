/*
 * Projects Message entities to message DTOs as an expression. It carries Id and the scalar fields
 * but leaves out the Deliveries and Attachments collections.
 */
namespace DORSANEX.Messenger.Domain
{
    public class MessageMapper: Core.DO.Repository.MapperBase<Message, Dto.Message>
    {
        protected override System.Linq.Expressions.Expression<Func<Message, Dto.Message>> MapExpression 
            => x => new Dto.Message
            {
               Id = x.Id,
               Subject = x.Subject,
               Body = x.Body,
               Source = x.Source,
               Metadata = x.Metadata,
               CreateTime = x.CreateTime               
            };
    }
}
