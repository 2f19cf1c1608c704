/*
 * Builds and updates ToolIdGeneratorCompositeParameter entities from DTOs. A blank entity is
 * created on the session, and InternalUpdate then links its owner and copies Order. Creation and
 * update take the same path, since isCreation is ignored.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorCompositeParameterFactory : EntityFactoryBase<ToolIdGeneratorCompositeParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameter>
    {

        #region Protected Methods

        protected override ToolIdGeneratorCompositeParameter ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameter dto)
        {
                return new ToolIdGeneratorCompositeParameter(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorCompositeParameter entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameter dto, bool isCreation)
        {
            // The owner is resolved as a ToolIdGeneratorBaseRule, not as a ToolIdGenerator. This
            // parameter therefore hangs under a rule and not directly under a generator.
            entity.Owner = Session.Query.Single<ToolIdGeneratorBaseRule>(dto.OwnerId);
            // Order is copied unchanged. Nothing here checks it against the Order values of
            // sibling parameters.
            entity.Order = dto.Order;
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorCompositeParameterFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
