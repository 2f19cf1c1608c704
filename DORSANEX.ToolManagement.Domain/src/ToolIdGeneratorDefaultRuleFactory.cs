/*
 * Builds and updates ToolIdGeneratorDefaultRule entities from DTOs. ConstructEntity makes a blank
 * entity on the factory's Session, and InternalUpdate only links its owning ToolIdGenerator. With
 * isCreation unused, creating and updating do the same work.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorDefaultRuleFactory : EntityFactoryBase<ToolIdGeneratorDefaultRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorDefaultRule>
    {

        #region Protected Methods

        protected override ToolIdGeneratorDefaultRule ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorDefaultRule dto)
        {
                return new ToolIdGeneratorDefaultRule(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorDefaultRule entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorDefaultRule dto, bool isCreation)
        {
            // The owner is the only value applied from the DTO. It is loaded by OwnerId as a
            // ToolIdGenerator from the session.
            entity.Owner = Session.Query.Single<ToolIdGenerator>(dto.OwnerId);
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorDefaultRuleFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
