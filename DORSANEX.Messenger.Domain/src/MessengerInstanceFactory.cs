/*
 * Turns messenger-instance DTOs into MessengerInstance entities. ConstructEntity makes an empty
 * entity in the session, and InternalUpdate copies the identifier, name and secret onto it.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Messenger.Domain
{
    public class MessengerInstanceFactory : EntityFactoryBase<MessengerInstance, Dto.MessengerInstance>
    {
        protected override MessengerInstance ConstructEntity(Dto.MessengerInstance dto)
        {
            return new MessengerInstance(Session);
        }

        /// <summary>
        /// The same three fields are overwritten on creation and on every update, because
        /// isCreation is not checked. Id is left to the entity.
        /// </summary>
        protected override void InternalUpdate(MessengerInstance entity, Dto.MessengerInstance dto, bool isCreation)
        {
            entity.InstanceId = dto.InstanceId;
            entity.Name = dto.Name;
            entity.InstanceSecret = dto.InstanceSecret;
        }

        public MessengerInstanceFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {   
        }
    }
}
