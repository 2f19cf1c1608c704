/*
 * Projects ToolEdgeLife entities into DTOs as an expression tree, mirroring ToolEdgeLifeFactory:
 * the MagazineRecord becomes its id and the other fields are copied unchanged.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolEdgeLifeMapper : MapperBase<ToolEdgeLife, Dto.ToolEdgeLife>
    {
        protected override Expression<Func<ToolEdgeLife, Dto.ToolEdgeLife>> MapExpression => entity =>
            new Dto.ToolEdgeLife
            {
                Id = entity.Id,
                MagazineRecordId = entity.MagazineRecord.Id,
                EdgeNumber = entity.EdgeNumber,
                Timestamp = entity.Timestamp,
                MonitoringType = entity.MonitoringType,
                PreWarning = entity.PreWarning,
                Remaining = entity.Remaining,
                Desired = entity.Desired
            };
    }
}
