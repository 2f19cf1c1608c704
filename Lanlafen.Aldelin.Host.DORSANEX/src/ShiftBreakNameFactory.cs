/*
 * Builds and updates ShiftBreakName reference entries from input DTOs through the hooks of
 * ReferenceBookEntityFactory: a blank entity is constructed, the DTO's name and colour are
 * checked, and the values are copied onto the entity.
 */
using System.Text.RegularExpressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftBreakNameFactory<TDto> : ReferenceBookEntityFactory<ShiftBreakName, TDto>
    where TDto : IIdContainer, IShiftBreakNameInputModel, IExtraFieldsModel
{
    /// <summary>
    /// Accepts only '#' plus exactly six hex digits of either case: '#1a2B3c' passes, while '#FFF'
    /// and '1A2B3C' fail.
    /// </summary>
    private readonly Regex colorRegex = new("^#[0-9a-fA-F]{6}$");

    public ShiftBreakNameFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService,
        IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }

    protected override ShiftBreakName ConstructEntity(TDto dto)
    {
        return new ShiftBreakName();
    }

    protected override void Validate(TDto dto)
    {
        ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(IShiftBreakNameBaseModel.Name));
        ValidateRequired(() => string.IsNullOrEmpty(dto.Color), nameof(IShiftBreakNameBaseModel.Color));
        Validate(() => !colorRegex.IsMatch(dto.Color), nameof(IShiftBreakNameBaseModel.Color),
            "incorrectColorFormat");
    }

    protected override void InternalUpdate(ShiftBreakName entity, TDto dto, bool isCreation)
    {
        // The name goes through SetLocalizableFields with the creation flag, while the colour is
        // assigned directly.
        SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
        entity.Color = dto.Color;
    }
}
