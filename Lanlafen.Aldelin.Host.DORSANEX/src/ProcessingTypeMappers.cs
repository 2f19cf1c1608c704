using System;
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Maps a control program processing type to its Id and Name, without extra fields.
  /// </summary>
  public class ProcessingTypeBaseMapper<TDto> : MapperBase<ReferenceBookOfControlProgramProcessingType, TDto>
    where TDto : class, IProcessingTypeModel, new()
  {
    protected override Expression<Func<ReferenceBookOfControlProgramProcessingType, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name
      };
  }

  /// <summary>
  /// Maps a processing type; its extra fields are handled by the base class under the ProcessingType
  /// owner type.
  /// </summary>
  public class ProcessingTypeMapper<TDto> : MapperWithExtraFields<ReferenceBookOfControlProgramProcessingType, TDto>
    where TDto : class, IProcessingTypeModel, IExtraFieldsModel, new()
  {
    protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.ProcessingType;

    protected override Expression<Func<ReferenceBookOfControlProgramProcessingType, TDto>> MapExpression =>
      entity => new TDto
      {
        Id = entity.Id,
        Name = entity.Name
      };

    public ProcessingTypeMapper(IExtraFieldsService extraFieldsService)
      : base(extraFieldsService)
    {
    }
  }

  /// <summary>
  /// Creates and updates processing types from input; only Name is required.
  /// </summary>
  public class ProcessingTypeFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfControlProgramProcessingType, TDto>
    where TDto : IProcessingTypeInputModel
  {
    protected override ReferenceBookOfControlProgramProcessingType ConstructEntity(TDto dto) => new ReferenceBookOfControlProgramProcessingType();

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    protected override void InternalUpdate(ReferenceBookOfControlProgramProcessingType entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
    }

    public ProcessingTypeFactory(global::DORSANEX.Core.DO.Context.IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
