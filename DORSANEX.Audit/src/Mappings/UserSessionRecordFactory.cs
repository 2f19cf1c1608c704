/*
 * Builds and fills UserSessionRecord entities from UserSessionRecordModel DTOs for
 * EntityFactoryBase.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Mappings
{
    public class UserSessionRecordFactory : EntityFactoryBase<UserSessionRecord, UserSessionRecordModel>
    {
        public UserSessionRecordFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        protected override UserSessionRecord ConstructEntity(UserSessionRecordModel userSessionRecordModel)
        {
            return new UserSessionRecord(Session);
        }

        /// <summary>
        /// Copies five fields the same way on creation and on update. Id is left to the entity, and
        /// every field is overwritten, including null end dates.
        /// </summary>
        protected override void InternalUpdate(UserSessionRecord entity, UserSessionRecordModel dto, bool isCreation)
        {
            entity.UserId = dto.UserId;
            entity.Attributes = dto.Attributes;
            entity.EndDate = dto.EndDate;
            entity.StartDate = dto.StartDate;
            entity.SessionId = dto.SessionId;
        }
    }
}
