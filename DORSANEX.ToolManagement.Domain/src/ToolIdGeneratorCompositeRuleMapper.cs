/*
 * Projects a ToolIdGeneratorCompositeRule entity into its DTO. Only the entity's Id and its
 * owner's id are carried over, matching what the factory writes.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorCompositeRuleMapper : MapperBase<ToolIdGeneratorCompositeRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeRule>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// Because this is an expression tree, the mapping can be translated by a LINQ provider or
        /// compiled. OwnerId is read through entity.Owner.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorCompositeRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeRule>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorCompositeRule
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                    };

        #endregion
    }

}
