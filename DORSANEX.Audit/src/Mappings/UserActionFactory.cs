/*
 * Fills UserAction entities from UserActionModel DTOs, turning the action name into a shared
 * UserActionType entity.
 */
using System.Linq;
using DORSANEX.Audit.Common.Models;
using DORSANEX.Audit.Entities;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.Audit.Mappings
{
    public class UserActionFactory : EntityFactoryBase<UserAction, UserActionModel>
    {
        public UserActionFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        protected override UserAction ConstructEntity(UserActionModel dto)
        {
            return new UserAction(Session);
        }

        protected override void InternalUpdate(UserAction entity, UserActionModel dto, bool isCreation)
        {
            // All assignments run inside the scope that Session.DisableSaveChanges returns for
            // this entity, and that scope ends when the block exits.
            using (entity.Session.DisableSaveChanges(entity))
            {
                entity.UserId = dto.UserId;
                entity.Date = dto.Date;
                entity.Arguments = dto.Arguments;
                entity.Result = dto.ResultCode;
                // ResultCode on the DTO becomes Result on the entity.
                entity.UserActionType = GetUserActionType(dto.ActionName);
            }
        }

        private UserActionType GetUserActionType(string actionPath)
        {
            // Takes the first UserActionType whose Name equals the given path exactly.
            var actionType = Session.Query.All<UserActionType>().FirstOrDefault(act => act.Name == actionPath);
            if (actionType != null)
            {
                return actionType;
            }

            // With no match, a new type is created in the same Session under that name, so later
            // actions with this name can find it there.
            var result = new UserActionType(Session) { Name = actionPath };
            return result;
        }
    }
}
