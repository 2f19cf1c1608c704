/*
 * Projects ToolParams entities into DTOs as an expression tree, the reverse of ToolParamsFactory:
 * the MagazineRecord becomes its id, read without a null check, and Timestamp and State are
 * copied.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;

namespace DORSANEX.ToolManagement.Domain
{
    public class ToolParamsMapper : MapperBase<ToolParams, Dto.ToolParams>
    {
        protected override Expression<Func<ToolParams, Dto.ToolParams>> MapExpression => entity =>
            new Dto.ToolParams
            {
                Id = entity.Id,
                MagazineRecordId = entity.MagazineRecord.Id,
                Timestamp = entity.Timestamp,
                State = entity.State
            };
    }
}
