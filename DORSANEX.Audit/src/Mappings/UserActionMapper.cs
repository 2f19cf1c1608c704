/*
 * Maps a stored UserAction back to a UserActionModel as an expression for MapperBase.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Mappings
{
    public class UserActionMapper : MapperBase<UserAction, UserActionModel>
    {
        protected override Expression<Func<UserAction, UserActionModel>> MapExpression
        {
            // ActionName is read through the linked UserActionType, and ResultCode comes from
            // Result, reversing UserActionFactory.
            get { return entity => new UserActionModel { Id = entity.Id, UserId = entity.UserId, ActionName = entity.UserActionType.Name, Date = entity.Date, Arguments = entity.Arguments, ResultCode = entity.Result }; }
        }
    }
}
