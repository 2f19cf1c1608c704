using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Builds and updates position entities from input models.
  /// </summary>
  public class PositionFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfPositions, TDto>
    where TDto : IIdContainer, IPositionInputModel, IExtraFieldsModel
  {
    protected override ReferenceBookOfPositions ConstructEntity(TDto dto) => new();

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    protected override void InternalUpdate(ReferenceBookOfPositions entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
    }

    public PositionFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
