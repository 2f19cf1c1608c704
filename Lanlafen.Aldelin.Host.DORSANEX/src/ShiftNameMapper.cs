/*
 * Maps ShiftName entities to DTOs by copying Id, Name and Color and returning null for a null
 * entity; the MapperWithExtraFields base handles extra fields for the ShiftName owner type.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftNameMapper<TDto> : MapperWithExtraFields<ShiftName, TDto>
    where TDto : class, IShiftNameBaseModel, IExtraFieldsModel, new()
{
    public ShiftNameMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ShiftName;

    protected override Expression<Func<ShiftName, TDto>> MapExpression => entity => (entity != null)
        ? new TDto
        {
            Id = entity.Id,
            Name = entity.Name,
            Color = entity.Color
        }
        : (TDto) null;
}
