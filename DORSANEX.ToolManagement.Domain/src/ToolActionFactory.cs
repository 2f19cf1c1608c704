/*
 * Builds ToolAction entities from DTOs: ConstructEntity makes an empty action on Session, and
 * InternalUpdate copies the scalar fields and resolves the tool and the optional from and to
 * locations by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolActionFactory : EntityFactoryBase<ToolAction, Dto.ToolAction>
    {
        protected override ToolAction ConstructEntity(Dto.ToolAction dto)
        {
            return new ToolAction(Session);
        }

        protected override void InternalUpdate(ToolAction entity, Dto.ToolAction dto, bool isCreation)
        {
            entity.Reason = dto.Reason;
            entity.Timestamp = dto.Timestamp;
            entity.Tool = Session.Query.Single<Tool>(dto.ToolId);
            // A missing From or To id yields a null location without a query, so an action may
            // have either end, both or neither.
            entity.From = dto.ToolLocationFromId.HasValue ? Session.Query.Single<ToolLocation>(dto.ToolLocationFromId.Value) : null;
            entity.To = dto.ToolLocationToId.HasValue ? Session.Query.Single<ToolLocation>(dto.ToolLocationToId.Value) : null;
            entity.UserId = dto.UserId;
        }

        /// <inheritdoc />
        public ToolActionFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
