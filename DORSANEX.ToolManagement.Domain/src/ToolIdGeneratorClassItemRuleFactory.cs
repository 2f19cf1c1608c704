/*
 * Turns a ToolIdGeneratorClassItemRule DTO into an entity. ConstructEntity makes a blank entity
 * tied to the factory's Session, and InternalUpdate then fills it from the DTO. The same
 * InternalUpdate runs on creation and on update, because isCreation is never read.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorClassItemRuleFactory : EntityFactoryBase<ToolIdGeneratorClassItemRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorClassItemRule>
    {

        #region Protected Methods

        protected override ToolIdGeneratorClassItemRule ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorClassItemRule dto)
        {
                // The DTO is not read here. Every field, including the owner, is set afterwards in
                // InternalUpdate.
                return new ToolIdGeneratorClassItemRule(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorClassItemRule entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorClassItemRule dto, bool isCreation)
        {
            // The DTO holds only the owner's key, so the owning ToolIdGenerator is loaded from the
            // session by OwnerId before it is linked.
            entity.Owner = Session.Query.Single<ToolIdGenerator>(dto.OwnerId);
            entity.BSUClassCode = dto.BSUClassCode;
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorClassItemRuleFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
