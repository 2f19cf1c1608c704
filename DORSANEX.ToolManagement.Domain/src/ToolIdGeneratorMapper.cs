/*
 * Projects ToolIdGenerator entities into the full ToolIdGenerator DTO as an expression tree,
 * copying each field one to one; ToolIdGeneratorServiceDtoMapper projects the same entity into a
 * smaller DTO with only Id, Ident and IsDefault.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolIdGeneratorMapper : MapperBase<ToolIdGenerator, Dto.ToolIdGenerator>
    {
        protected override Expression<Func<ToolIdGenerator, Dto.ToolIdGenerator>> MapExpression => entity =>
            new Dto.ToolIdGenerator
            {
                Id = entity.Id,
                Name = entity.Name,
                Description = entity.Description,
                Format = entity.Format,
                Ident = entity.Ident,
                IsSystem = entity.IsSystem,
                IsDefault = entity.IsDefault,
            };
    }
}
