/*
 * Projects a ToolIdGeneratorConstOrPropertyParameter entity into its DTO. It mirrors every field
 * the factory writes, and the owner reference becomes OwnerId.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorConstOrPropertyParameterMapper : MapperBase<ToolIdGeneratorConstOrPropertyParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstOrPropertyParameter>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// The DTO receives both ConstValue and BSUPropertyCode alongside ParameterType, so a
        /// reader gets both values and not only the one the type selects. As an expression tree,
        /// this mapping can also be translated into a query.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorConstOrPropertyParameter, DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstOrPropertyParameter>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorConstOrPropertyParameter
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                       Order = entity.Order,
                       ParameterType = entity.ParameterType,
                        ConstValue = entity.ConstValue,
                        BSUPropertyCode = entity.BSUPropertyCode,
                    };

        #endregion
    }

}
