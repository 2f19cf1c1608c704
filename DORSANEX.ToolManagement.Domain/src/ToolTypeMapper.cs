/*
 * Projects a ToolType into its DTO as an expression. Optional references become nullable ids.
 */
using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Repository;
using DORSANEX.ToolManagement.Dto;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolTypeMapper : MapperBase<ToolType, Dto.ToolType>
    {
        protected override Expression<Func<ToolType, Dto.ToolType>> MapExpression => entity =>
            new Dto.ToolType()
            {
                Id = entity.Id,
                Name = entity.Name,
                Description = entity.Description,
                Kind = entity.Kind,
                CreationDate = entity.CreationDate,
                GtcPackageId = entity.GtcPackage != null ? entity.GtcPackage.Id : (long?) null,
                MeasuringPresetId = entity.MeasuringPreset != null
                    ? entity.MeasuringPreset.Id
                    : (long?) null
            };
    }
}
