/*
 * Maps a stored SecurityAuditAction back to a SecurityAuditActionModel as an expression for
 * MapperBase. It reverses SecurityAuditActionFactory and adds the entity Id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Mappings
{
    public class SecurityAuditActionMapper : MapperBase<SecurityAuditAction, SecurityAuditActionModel>
    {
        protected override Expression<Func<SecurityAuditAction, SecurityAuditActionModel>> MapExpression
        {
            get { return entity => new SecurityAuditActionModel { Id = entity.Id, UserId = entity.UserId, UserName = entity.UserName, Date = entity.Date, ActionType = entity.ActionType, ObjectType = entity.ObjectType, ObjectId = entity.ObjectId, ObjectName = entity.ObjectName, IsSuccess = entity.IsSuccess, Payload = entity.Payload }; }
        }
    }
}
