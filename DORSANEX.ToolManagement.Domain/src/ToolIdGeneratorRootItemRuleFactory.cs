/*
 * Builds ToolIdGeneratorRootItemRule entities from DTOs: ConstructEntity makes an empty rule on
 * Session, and InternalUpdate attaches it to the ToolIdGenerator given by OwnerId and stores its
 * RootItemClassType.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorRootItemRuleFactory : EntityFactoryBase<ToolIdGeneratorRootItemRule, Dto.ToolIdGeneratorRootItemRule>
    {
        protected override ToolIdGeneratorRootItemRule ConstructEntity(Dto.ToolIdGeneratorRootItemRule dto)
        {
            return new ToolIdGeneratorRootItemRule(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorRootItemRule entity, Dto.ToolIdGeneratorRootItemRule dto, bool isCreation)
        {
            // The owner is resolved on every update with no null branch, so each rule is tied to
            // one generator.
            entity.Owner = Session.Query.Single<ToolIdGenerator>(dto.OwnerId);
            entity.RootItemClassType = dto.RootItemClassType;
        }

        /// <inheritdoc />
        public ToolIdGeneratorRootItemRuleFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }
    }
}
