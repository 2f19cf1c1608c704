/*
 * Creates and edits ShiftName reference entries from input DTOs by filling in the
 * ReferenceBookEntityFactory hooks: construct a blank entity, check that name and colour are
 * present and the colour is well formed, then copy both onto it.
 */
using System.Text.RegularExpressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ShiftNameFactory<TDto> : ReferenceBookEntityFactory<ShiftName, TDto>
    where TDto : IIdContainer, IShiftNameInputModel, IExtraFieldsModel
{
    /// <summary>
    /// Matches '#' followed by exactly six hex digits, so '#00ff7F' is valid and '#00ff7' or
    /// '00ff7F' is not.
    /// </summary>
    private readonly Regex colorRegex = new("^#[0-9a-fA-F]{6}$");

    public ShiftNameFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService,
        IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }

    protected override ShiftName ConstructEntity(TDto dto)
    {
        return new ShiftName();
    }

    protected override void Validate(TDto dto)
    {
        ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(IShiftNameBaseModel.Name));
        ValidateRequired(() => string.IsNullOrEmpty(dto.Color), nameof(IShiftNameBaseModel.Color));
        // A failed format check is reported under the Color field with the key
        // incorrectColorFormat.
        Validate(() => !colorRegex.IsMatch(dto.Color), nameof(IShiftNameBaseModel.Color),
            "incorrectColorFormat");
    }

    protected override void InternalUpdate(ShiftName entity, TDto dto, bool isCreation)
    {
        SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
        entity.Color = dto.Color;
    }
}
