/*
 * Builds and updates ToolIdGeneratorCompositeParameterItem entities from DTOs. Each item belongs
 * to a composite parameter, one level below the rules. After a blank session-bound entity is
 * constructed, InternalUpdate sets the owner and two code fields. The isCreation flag is unused,
 * so new and existing items are written the same way.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorCompositeParameterItemFactory : EntityFactoryBase<ToolIdGeneratorCompositeParameterItem, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameterItem>
    {

        #region Protected Methods

        protected override ToolIdGeneratorCompositeParameterItem ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameterItem dto)
        {
                return new ToolIdGeneratorCompositeParameterItem(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorCompositeParameterItem entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameterItem dto, bool isCreation)
        {
            // The owning ToolIdGeneratorCompositeParameter is loaded by OwnerId from the same
            // session that created the entity.
            entity.Owner = Session.Query.Single<ToolIdGeneratorCompositeParameter>(dto.OwnerId);
            entity.BSUClassCode = dto.BSUClassCode;
            // Both the class code and the property code are taken directly from the DTO. Neither
            // is looked up or validated here.
            entity.BSUPropertyCode = dto.BSUPropertyCode;
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorCompositeParameterItemFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
