/*
 * Maps a stored UserSessionRecord back to a UserSessionRecordModel as an expression, carrying the
 * same five fields as UserSessionRecordFactory plus Id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Mappings
{
    public class UserSessionRecordMapper : MapperBase<UserSessionRecord, UserSessionRecordModel>
    {
        protected override Expression<Func<UserSessionRecord, UserSessionRecordModel>> MapExpression
        {
            get { return entity => new UserSessionRecordModel { Id = entity.Id, UserId = entity.UserId, Attributes = entity.Attributes, EndDate = entity.EndDate, StartDate = entity.StartDate, SessionId = entity.SessionId }; }
        }
    }
}
