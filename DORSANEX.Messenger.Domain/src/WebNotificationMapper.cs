/*
 * Projects a web notification entity into its DTO by copying id, user, body, creation time, viewed
 * flag and metadata one to one.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.Messenger.Dto;

namespace DORSANEX.Messenger.Domain;

public class WebNotificationMapper : MapperBase<WebNotification, Dto.WebNotification>
{
    /// <summary>
    /// The unqualified WebNotification binds to the domain type, because its own namespace wins
    /// over the using directive.
    /// </summary>
    protected override Expression<Func<WebNotification, Dto.WebNotification>> MapExpression =>
        x => new Dto.WebNotification
        {
            Id = x.Id,
            UserId = x.UserId,
            Body = x.Body,
            CreateTime = x.CreateTime,
            Viewed = x.Viewed,
            Metadata = x.Metadata
        };
}
