/*
 * Projects a ToolTypeComponent into its DTO as an expression. The ToolType reference is replaced
 * by its id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolTypeComponentMapper : MapperBase<ToolTypeComponent, Dto.ToolTypeComponent>
    {
        /// <summary>
        /// The field names match those that ToolTypeComponentFactory reads, so a mapped DTO can be
        /// fed back to update the entity.
        /// </summary>
        protected override Expression<Func<ToolTypeComponent, Dto.ToolTypeComponent>> MapExpression => entity =>
            new Dto.ToolTypeComponent()
            {
                Id = entity.Id,
                Order = entity.Order,
                Code = entity.Code,
                DisplayName = entity.DisplayName,
                Description = entity.Description,
                ToolTypeId = entity.ToolType.Id
            };
    }
}
