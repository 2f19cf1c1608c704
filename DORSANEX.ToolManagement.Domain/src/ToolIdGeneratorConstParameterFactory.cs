/*
 * Builds and updates ToolIdGeneratorConstParameter entities from DTOs. A blank entity is created
 * on the session, and InternalUpdate then links the owning rule and copies Order and the constant
 * value. Creation and update share this path because isCreation is ignored.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorConstParameterFactory : EntityFactoryBase<ToolIdGeneratorConstParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstParameter>
    {

        #region Protected Methods

        protected override ToolIdGeneratorConstParameter ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstParameter dto)
        {
                return new ToolIdGeneratorConstParameter(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorConstParameter entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstParameter dto, bool isCreation)
        {
            // Like the other parameter factories, this one resolves the owner by OwnerId as a
            // ToolIdGeneratorBaseRule loaded from the session.
            entity.Owner = Session.Query.Single<ToolIdGeneratorBaseRule>(dto.OwnerId);
            entity.Order = dto.Order;
            // ConstValue is taken from the DTO without any conversion or check.
            entity.ConstValue = dto.ConstValue;
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorConstParameterFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
