/*
 * Maps control program type entities to DTOs and gives the MapperWithExtraFields base
 * ControlProgramType as the extra-field owner type.
 */
using System;
using System.Linq.Expressions;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramTypeMapper<TDto> : MapperWithExtraFields<ReferenceBookOfControlProgramType, TDto>
    where TDto : class, IControlProgramTypeModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ControlProgramType;

    /// <summary>
    /// Copies only Id and Name into a new TDto.
    /// </summary>
    protected override Expression<Func<ReferenceBookOfControlProgramType, TDto>> MapExpression =>
      entity => new TDto()
      {
        Id = entity.Id,
        Name = entity.Name,
      };

    public ControlProgramTypeMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }
}
