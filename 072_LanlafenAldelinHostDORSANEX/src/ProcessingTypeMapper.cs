using System;
using System.Linq.Expressions;

using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps processing type entities to view models; custom field values of the ProcessingType owner
  /// kind are handled by the base mapper.
  /// </summary>
  public class ProcessingTypeMapper<TDto> : MapperWithExtraFields<ReferenceBookOfControlProgramProcessingType, TDto>
    where TDto : class, IProcessingTypeModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ProcessingType;

    protected override Expression<Func<ReferenceBookOfControlProgramProcessingType, TDto>> MapExpression =>
      entity => new TDto()
      {
        Id = entity.Id,
        Name = entity.Name,
      };

    public ProcessingTypeMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }
}
