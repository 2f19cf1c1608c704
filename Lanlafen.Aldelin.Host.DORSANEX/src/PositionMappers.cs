using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps a position to its Id and Name, without extra fields.
  /// </summary>
  public class PositionBaseMapper : MapperBase<ReferenceBookOfPositions, PositionBaseViewModel>
  {
    protected override Expression<Func<ReferenceBookOfPositions, PositionBaseViewModel>> MapExpression =>
      entity => new PositionBaseViewModel
      {
        Id = entity.Id,
        Name = entity.Name
      };
  }

  /// <summary>
  /// Maps a position; its extra fields are handled by the base class under the Position owner type.
  /// </summary>
  public class PositionMapper<TDto> : MapperWithExtraFields<ReferenceBookOfPositions, TDto>
    where TDto : class, IPositionModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.Position;

    protected override Expression<Func<ReferenceBookOfPositions, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name
      };

    public PositionMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }

  /// <summary>
  /// Creates and updates positions from input; only Name is required.
  /// </summary>
  public class PositionFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfPositions, TDto>
    where TDto : IPositionInputModel
  {
    protected override ReferenceBookOfPositions ConstructEntity(TDto dto) => new ReferenceBookOfPositions();

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    protected override void InternalUpdate(ReferenceBookOfPositions entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
    }

    public PositionFactory(global::DORSANEX.Core.DO.Context.IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
