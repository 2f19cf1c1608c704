using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Builds and updates processing type entities from input models.
  /// </summary>
  public class ProcessingTypeFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfControlProgramProcessingType, TDto>
    where TDto : IIdContainer, IProcessingTypeInputModel, IExtraFieldsModel
  {
    protected override ReferenceBookOfControlProgramProcessingType ConstructEntity(TDto dto) => new();

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    protected override void InternalUpdate(ReferenceBookOfControlProgramProcessingType entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
    }

    public ProcessingTypeFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
