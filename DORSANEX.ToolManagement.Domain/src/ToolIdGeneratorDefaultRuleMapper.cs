/*
 * Projects a ToolIdGeneratorDefaultRule entity into its DTO. Only Id and the owner's id are
 * copied, which matches the single field its factory writes.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorDefaultRuleMapper : MapperBase<ToolIdGeneratorDefaultRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorDefaultRule>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// As an expression tree, this mapping can be translated by a query provider or compiled.
        /// OwnerId is taken through entity.Owner.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorDefaultRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorDefaultRule>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorDefaultRule
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                    };

        #endregion
    }

}
