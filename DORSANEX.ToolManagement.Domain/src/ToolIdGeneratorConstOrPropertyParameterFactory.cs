/*
 * Builds and updates ToolIdGeneratorConstOrPropertyParameter entities from DTOs. After a blank
 * session-bound entity is constructed, InternalUpdate links the owning rule and copies Order,
 * ParameterType and both value fields. The same InternalUpdate handles creation and later updates,
 * since isCreation is unused.
 */
using System;
using System.Linq;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorConstOrPropertyParameterFactory : EntityFactoryBase<ToolIdGeneratorConstOrPropertyParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstOrPropertyParameter>
    {

        #region Protected Methods

        protected override ToolIdGeneratorConstOrPropertyParameter ConstructEntity(DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstOrPropertyParameter dto)
        {
                return new ToolIdGeneratorConstOrPropertyParameter(Session);
        }

        protected override void InternalUpdate(ToolIdGeneratorConstOrPropertyParameter entity, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstOrPropertyParameter dto, bool isCreation)
        {
            // The owner is resolved by OwnerId as a ToolIdGeneratorBaseRule, the same owner type
            // used by the composite and constant parameters.
            entity.Owner = Session.Query.Single<ToolIdGeneratorBaseRule>(dto.OwnerId);
            entity.Order = dto.Order;
            // All three of ParameterType, ConstValue and BSUPropertyCode are copied whatever the
            // type is. The factory never clears the value field that the chosen ParameterType does
            // not use.
            entity.ParameterType = dto.ParameterType;
            entity.ConstValue = dto.ConstValue;
            entity.BSUPropertyCode = dto.BSUPropertyCode;
        }

        #endregion
        #region Constructors

        public ToolIdGeneratorConstOrPropertyParameterFactory(IDatabaseContext databaseContext) : base(databaseContext)
        {
        }

        #endregion
    }
}
