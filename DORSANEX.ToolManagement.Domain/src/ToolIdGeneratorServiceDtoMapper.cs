/*
 * Projects ToolIdGenerator entities into the reduced ToolIdGeneratorDto as an expression tree,
 * exposing only Id, Ident and IsDefault, the same fields ToolIdGeneratorServiceDtoFactory writes
 * back.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;


namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorServiceDtoMapper : MapperBase<ToolIdGenerator, ToolIdGeneratorDto>
    {
        protected override Expression<Func<ToolIdGenerator, ToolIdGeneratorDto>> MapExpression => entity =>
            new ToolIdGeneratorDto
            {
                Id = entity.Id,
                Ident = entity.Ident,
                IsDefault = entity.IsDefault,
            };
    }
}
