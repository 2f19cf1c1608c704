/*
 * Projects ToolEdgeParams entities into DTOs as an expression tree, turning linked entities into
 * ids.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolEdgeParamsMapper : MapperBase<ToolEdgeParams, Dto.ToolEdgeParams>
    {
        protected override Expression<Func<ToolEdgeParams, Dto.ToolEdgeParams>> MapExpression => entity =>
            new Dto.ToolEdgeParams
            {
                Id = entity.Id,
                MagazineRecordId = entity.MagazineRecord.Id,
                EdgeNumber = entity.EdgeNumber,
                EdgeType = entity.EdgeType,
                Timestamp = entity.Timestamp,
                ToolEdgeParametersPresetId = entity.ToolEdgeParametersPreset == null ? (long?) null : entity.ToolEdgeParametersPreset.Id,
                Parameters = entity.Parameters
            };
    }
}
