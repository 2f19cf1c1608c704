/*
 * Builds and fills SecurityAuditAction entities from SecurityAuditActionModel DTOs for
 * EntityFactoryBase. ConstructEntity creates a blank entity bound to the base's Session, and
 * InternalUpdate copies the DTO fields onto it.
 */
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Mappings
{
    public class SecurityAuditActionFactory : EntityFactoryBase<SecurityAuditAction, SecurityAuditActionModel>
    {
        public SecurityAuditActionFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        protected override SecurityAuditAction ConstructEntity(SecurityAuditActionModel dto)
        {
            return new SecurityAuditAction(Session);
        }

        /// <summary>
        /// The same nine fields are copied whether isCreation is true or false, and Id is never
        /// copied from the DTO.
        /// </summary>
        protected override void InternalUpdate(SecurityAuditAction entity, SecurityAuditActionModel dto, bool isCreation)
        {
            entity.UserId = dto.UserId;
            entity.UserName = dto.UserName;
            entity.Date = dto.Date;
            entity.ActionType = dto.ActionType;
            entity.ObjectType = dto.ObjectType;
            entity.ObjectId = dto.ObjectId;
            entity.ObjectName = dto.ObjectName;
            entity.IsSuccess = dto.IsSuccess;
            entity.Payload = dto.Payload;
        }
    }
}
