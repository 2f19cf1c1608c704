/*
 * Builds and updates ToolIdGeneratorCompositeRule entities from DTOs. A blank entity is created on
 * the factory's Session, and InternalUpdate only links its owning ToolIdGenerator. Creation and
 * update run the same code because isCreation is not consulted.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorCompositeRuleFactory : EntityFactoryBase<ToolIdGeneratorCompositeRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeRule>
    {

        #region Protected Methods

        protected override ToolIdGeneratorCompositeRule ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeRule dto)
        {
                return new ToolIdGeneratorCompositeRule(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorCompositeRule entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeRule dto, bool isCreation)
        {
            // The owner is the only DTO value applied. It is resolved by OwnerId as a
            // ToolIdGenerator, loaded from the session.
            entity.Owner = Session.Query.Single<ToolIdGenerator>(dto.OwnerId);
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorCompositeRuleFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
