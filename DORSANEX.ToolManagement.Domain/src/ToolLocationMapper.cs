/*
 * Projects ToolLocation entities into DTOs as an expression tree, reducing Tool and Action to
 * their ids and copying Start and End; ToolAction's From and To refer to these locations.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolLocationMapper : MapperBase<ToolLocation, Dto.ToolLocation>
    {
        protected override Expression<Func<ToolLocation, Dto.ToolLocation>> MapExpression => entity =>
            new Dto.ToolLocation
            {
                Id = entity.Id,
                ToolId = entity.Tool.Id,
                ActionId = entity.Action.Id,
                End = entity.End,
                Start = entity.Start,
            };
    }
}
