/*
 * Projects a ToolIdGeneratorRootItemRule entity into its DTO. It copies Id and RootItemClassType,
 * and reduces the owner reference to its id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorRootItemRuleMapper : MapperBase<ToolIdGeneratorRootItemRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorRootItemRule>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// This is an expression tree, so a LINQ provider can translate it. OwnerId comes from
        /// entity.Owner.Id, and RootItemClassType is copied unchanged.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorRootItemRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorRootItemRule>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorRootItemRule
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                        RootItemClassType = entity.RootItemClassType,
                    };

        #endregion
    }

}
