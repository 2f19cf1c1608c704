/*
 * Projects a ToolIdGeneratorConstParameter entity into its DTO. It carries the same fields its
 * factory sets, Id, owner, Order and ConstValue, with the owner reduced to its id.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorConstParameterMapper : MapperBase<ToolIdGeneratorConstParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstParameter>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// Because this is an expression tree rather than a delegate, a LINQ provider can translate
        /// it. OwnerId is read from entity.Owner.Id.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorConstParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstParameter>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstParameter
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                       Order = entity.Order,
                        ConstValue = entity.ConstValue,
                    };

        #endregion
    }

}
