/*
 * Projects ToolAction entities into DTOs as an expression tree; Tool is dereferenced directly,
 * while conditionals turn a missing From or To location into a null id.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolActionMapper : MapperBase<ToolAction, Dto.ToolAction>
    {
        protected override Expression<Func<ToolAction, Dto.ToolAction>> MapExpression => entity => new Dto.ToolAction
        {
            Id = entity.Id,
            Reason = entity.Reason,
            Timestamp = entity.Timestamp,
            ToolId = entity.Tool.Id,
            ToolLocationFromId = entity.From != null ? entity.From.Id : null,
            ToolLocationToId = entity.To != null ? entity.To.Id : null,
            UserId = entity.UserId
        };
    }
}
