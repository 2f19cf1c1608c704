/*
 * Creates and updates ToolTypeComponent entities from DTOs. It copies the scalar fields and
 * attaches the owning ToolType by id.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolTypeComponentFactory : EntityFactoryBase<ToolTypeComponent, Dto.ToolTypeComponent>
    {
        protected override ToolTypeComponent ConstructEntity(Dto.ToolTypeComponent dto)
        {
            return new ToolTypeComponent(Session);
        }

        protected override void InternalUpdate(ToolTypeComponent entity, Dto.ToolTypeComponent dto, bool isCreation)
        {
            entity.Order = dto.Order;
            entity.Code = dto.Code;
            entity.DisplayName = dto.DisplayName;
            entity.Description = dto.Description;
            // The parent ToolType is resolved in the session from the DTO's id.
            // ToolTypeComponentMapper emits that same id as ToolTypeId, so a round trip keeps the
            // link.
            entity.ToolType = Session.Query.Single<ToolType>(dto.ToolTypeId);
        }

        public ToolTypeComponentFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
