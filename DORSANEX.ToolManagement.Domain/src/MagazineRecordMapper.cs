/*
 * Projects MagazineRecord entities into DTOs as an expression tree, flattening linked entities
 * into ids and names.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class MagazineRecordMapper : MapperBase<MagazineRecord, Dto.MagazineRecord>
    {
        /// <summary>
        /// WorkCenterId and EquipmentToolDataId both come through EquipmentToolData, which is
        /// dereferenced directly, unlike the optional tool instance and tool type; those use
        /// conditionals, since expression trees cannot hold ?., so a missing link yields a null id
        /// and name.
        /// </summary>
        protected override Expression<Func<MagazineRecord, Dto.MagazineRecord>> MapExpression => entity =>
            new Dto.MagazineRecord
            {
                Id = entity.Id,
                WorkCenterId = entity.EquipmentToolData.EquipmentId,
                EquipmentToolDataId = entity.EquipmentToolData.Id,
                StartDate = entity.StartDate,
                EndDate = entity.EndDate,
                MagazineNumber = entity.MagazineNumber,
                PlaceNumber = entity.PlaceNumber,
                ToolId = entity.ToolId,
                ToolNumber = entity.ToolNumber,
                ToolInstanceId = entity.ToolInstance == null ? (long?) null : entity.ToolInstance.Id,
                ToolInstanceName = entity.ToolInstance == null ? null : entity.ToolInstance.Name,
                ToolTypeId = entity.ToolType == null ? (long?) null : entity.ToolType.Id,
                ToolTypeName = entity.ToolType == null ? null : entity.ToolType.Name
            };
    }
}
