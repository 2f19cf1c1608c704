/*
 * Maps ShiftBreakName entities to view DTOs by copying Id, Name and Color, turning a null entity
 * into null; the MapperWithExtraFields base handles extra fields, keyed by the ShiftBreakName
 * owner type below.
 */
using System.Linq.Expressions;
using DORSANEX.Core.Contracts;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftBreakNameMapper<TDto> : MapperWithExtraFields<ShiftBreakName, TDto>
    where TDto : class, IShiftBreakNameBaseModel, IExtraFieldsModel, new()
{
    public ShiftBreakNameMapper(IExtraFieldsService extraFieldsService) : base(extraFieldsService)
    {
    }

    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ShiftBreakName;

    protected override Expression<Func<ShiftBreakName, TDto>> MapExpression => entity => (entity != null)
        ? new TDto
        {
            Id = entity.Id,
            Name = entity.Name,
            Color = entity.Color
        }
        : (TDto) null;
}
