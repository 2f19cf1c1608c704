/*
 * Projects a ToolIdGeneratorCompositeParameter entity into its DTO. It copies exactly the fields
 * its factory sets, Id, owner and Order, and flattens the owner to its id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorCompositeParameterMapper : MapperBase<ToolIdGeneratorCompositeParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameter>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// This is an expression tree, so a query provider can translate the projection. OwnerId
        /// comes from entity.Owner.Id, not from a stored key.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorCompositeParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameter>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeParameter
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                       Order = entity.Order
                    };

        #endregion
    }

}
