/*
 * Creates and updates value range entities from input DTOs through ReferenceBookEntityFactory.
 * Only Name is validated, and InternalUpdate copies the name, the colormap and both bounds.
 */
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;
using IIdContainer = DORSANEX.Core.Contracts.IIdContainer;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class ValueRangeFactory<TDto>(
  IDatabaseContext databaseContext,
  IExtraFieldsService extraFieldsService,
  IRepositoryExceptionBuilder exceptionBuilder)
  : ReferenceBookEntityFactory<ValueRange, TDto>(databaseContext, extraFieldsService, exceptionBuilder)
  where TDto : IIdContainer, IValueRangeInputModel, IExtraFieldsModel
{
  protected override ValueRange ConstructEntity(TDto dto) => new();

  protected override void Validate(TDto dto)
  {
    ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
  }

  protected override void InternalUpdate(ValueRange entity, TDto dto, bool isCreation)
  {
    SetLocalizableFields(() => entity.Name = dto.Name, isCreation);

    // The entity keeps the colormap as JSON text, the same form that ValueRangeMapper deserializes
    // when reading it back.
    entity.Colormap = dto.Colormap.SerializeToString();
    entity.Min = dto.Min;
    entity.Max = dto.Max;
  }
}
