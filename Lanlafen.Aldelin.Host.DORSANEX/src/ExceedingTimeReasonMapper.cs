/*
 * Projects overtime reason entities into DTOs with Id, Name, Code, Color, SortOrder and
 * IsAdditionalTime. It gives ExceedingTimeReason as the extra-field owner type for
 * MapperWithExtraFields.
 */
using System;
using System.Linq.Expressions;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ExceedingTimeReasonMapper<TDto> : MapperWithExtraFields<ReferenceBookReasonsOfOvertime, TDto>
    where TDto : class, IExceedingTimeReasonModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ExceedingTimeReason;

    /// <summary>
    /// SortOrder is copied unchanged, so the DTO shows whatever value the factory stored or
    /// generated.
    /// </summary>
    protected override Expression<Func<ReferenceBookReasonsOfOvertime, TDto>> MapExpression =>
      entity => new TDto()
      {
        Id = entity.Id,
        Name = entity.Name,
        Code = entity.Code,
        Color = entity.Color,
        SortOrder = entity.SortOrder,
        IsAdditionalTime = entity.IsAdditionalTime
      };

    public ExceedingTimeReasonMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }
}
