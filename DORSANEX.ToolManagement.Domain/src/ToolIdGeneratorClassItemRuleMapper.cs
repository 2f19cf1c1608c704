/*
 * Projects a ToolIdGeneratorClassItemRule entity into its DTO. It copies back the same fields that
 * the matching factory writes, and turns the owner reference into a plain id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorClassItemRuleMapper : MapperBase<ToolIdGeneratorClassItemRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorClassItemRule>
    {

        #region Protected Properties & Variables

        /// <summary>
        /// Because this is an expression tree and not a delegate, a LINQ provider can translate it
        /// as well as compile it. OwnerId is read through entity.Owner.
        /// </summary>
        protected override Expression<Func<ToolIdGeneratorClassItemRule, DORSANEX.ToolManagement.Dto.ToolIdGeneratorClassItemRule>> MapExpression
            =>
                entity =>
                    new DORSANEX.ToolManagement.Dto.ToolIdGeneratorClassItemRule
                    {
                       Id = entity.Id,
                       OwnerId = entity.Owner.Id,
                        BSUClassCode = entity.BSUClassCode,
                    };

        #endregion
    }

}
