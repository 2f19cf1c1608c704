/*
 * Turns web-notification DTOs into WebNotification entities. ConstructEntity makes an empty entity
 * in the session, and InternalUpdate copies the user, body, time, viewed flag and metadata onto
 * it.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Messenger.Domain
{
    public class WebNotificationFactory : EntityFactoryBase<WebNotification, Dto.WebNotification>
    {
        protected override WebNotification ConstructEntity(Dto.WebNotification dto)
        {
            return new WebNotification(Session);
        }

        /// <summary>
        /// Every field is overwritten from the DTO whether or not isCreation is set, so an update
        /// with a false Viewed turns the flag back off.
        /// </summary>
        protected override void InternalUpdate(WebNotification entity, Dto.WebNotification dto, bool isCreation)
        {
            entity.UserId = dto.UserId;
            entity.Body = dto.Body;
            entity.CreateTime = dto.CreateTime;
            entity.Viewed = dto.Viewed;
            entity.Metadata = dto.Metadata;
        }

        public WebNotificationFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
