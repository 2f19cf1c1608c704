/*
 * Projects an ActiveToolRecord entity into its DTO as an expression tree, renaming EquipmentId to
 * WorkCenterId.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ActiveToolRecordMapper : MapperBase<ActiveToolRecord, Dto.ActiveToolRecord>
    {
        /// <summary>
        /// Null checks are written as conditionals since expression trees cannot hold ?.; without a
        /// tool instance the id and both names are null, and ToolName repeats the instance name.
        /// </summary>
        protected override Expression<Func<ActiveToolRecord, Dto.ActiveToolRecord>> MapExpression => entity =>
            new Dto.ActiveToolRecord
            {
                Id = entity.Id,
                WorkCenterId = entity.EquipmentId,
                ChannelNumber = entity.ChannelNumber,
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                ToolNumber = entity.ToolNumber,
                ToolId = entity.ToolId,
                ToolInstanceId = entity.ToolInstance == null ? (long?) null : entity.ToolInstance.Id,
                ToolInstanceName = entity.ToolInstance == null ? null : entity.ToolInstance.Name,
                ToolName = entity.ToolInstance == null ? null : entity.ToolInstance.Name,
            };
    }
}
