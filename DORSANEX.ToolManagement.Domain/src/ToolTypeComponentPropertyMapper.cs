/*
 * Projects a ToolTypeComponentProperty into its DTO as an expression, carrying the component as
 * its id.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolTypeComponentPropertyMapper : MapperBase<ToolTypeComponentProperty, Dto.ToolTypeComponentProperty>
    {
        /// <summary>
        /// This mirrors ToolTypeComponentPropertyFactory field for field, so a DTO produced here
        /// can be passed back to that factory unchanged.
        /// </summary>
        protected override Expression<Func<ToolTypeComponentProperty, Dto.ToolTypeComponentProperty>> MapExpression =>
            entity => new Dto.ToolTypeComponentProperty()
            {
                Id = entity.Id,
                ToolTypeComponentId = entity.ToolTypeComponent.Id,
                BSU = entity.BSU,
                Symbol = entity.Symbol,
                Value = entity.Value,
                DisplayName = entity.DisplayName,
                Measure = entity.Measure,
            };
    }
}
