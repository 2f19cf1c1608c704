/*
 * Builds and updates underproduction reason entities from input DTOs on top of
 * ReferenceBookEntityFactory. Validate checks the name, color and sort order. InternalUpdate
 * copies them onto the entity and draws a sort order from ISortOrderGetter when a new record
 * arrives without one.
 */
using System.Text.RegularExpressions;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class UnderproductionReasonFactory<TDto>(
  IDatabaseContext databaseContext,
  IExtraFieldsService extraFieldsService,
  IRepositoryExceptionBuilder exceptionBuilder,
  ISortOrderGetter sortOrderGetter)
  : ReferenceBookEntityFactory<UnderproductionReason, TDto>(databaseContext, extraFieldsService, exceptionBuilder)
  where TDto : IIdContainer, IUnderproductionReasonInputModel, IExtraFieldsModel
{
  /// <summary>
  /// Accepts exactly a '#' followed by six hex digits in either case: "#1a2B3c" passes, while
  /// "#FFF" or "1a2B3c" fail.
  /// </summary>
  private readonly Regex colorRegex = new("^#[0-9a-fA-F]{6}$");

  protected override UnderproductionReason ConstructEntity(TDto dto) => new();

  protected override void Validate(TDto dto)
  {
    ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
    ValidateRequired(() => string.IsNullOrEmpty(dto.Color), nameof(dto.Color));
    Validate(() => !colorRegex.IsMatch(dto.Color), nameof(dto.Color), "incorrectColorFormat");
    ValidateRequired(() => !dto.SortOrder.HasValue, nameof(dto.SortOrder));
  }

  protected override void InternalUpdate(UnderproductionReason entity, TDto dto, bool isCreation)
  {
    SetLocalizableFields(() => entity.Name = dto.Name, isCreation);

    entity.Color = dto.Color;

    if (dto.SortOrder.HasValue)
    {
      entity.SortOrder = dto.SortOrder.Value;
    }

    // An explicit SortOrder from the DTO wins. Only a creation without a value asks the getter for
    // the next one, so an update without a value keeps the stored order.
    if (isCreation)
    {
      if (!dto.SortOrder.HasValue)
      {
        entity.SortOrder = sortOrderGetter.GetNextSortOrder<ReferenceBookReasonsOfOvertime>();
      }
    }

    SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
  }
}
