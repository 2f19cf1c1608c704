using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps a position to its Id and Name.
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
  /// Maps positions to view models; custom field values of the Position owner type are handled by the
  /// base mapper.
  /// </summary>
  public class PositionMapper<TDto> : MapperWithExtraFields<ReferenceBookOfPositions, TDto>
    where TDto : class, IPositionModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.Position;

    protected override Expression<Func<ReferenceBookOfPositions, TDto>> MapExpression =>
      entity => new TDto()
      {
        Id = entity.Id,
        Name = entity.Name,
      };

    public PositionMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }
}
