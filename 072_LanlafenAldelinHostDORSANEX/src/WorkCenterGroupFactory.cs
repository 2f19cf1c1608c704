using DORSANEX.Core.DO.Context;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  /// <summary>
  /// Builds and validates group-of-work-centers reference entities from input DTOs; creation, extra
  /// fields and error reporting come from the base factory.
  /// </summary>
  public class WorkCenterGroupFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfGroupOfWorkingCenters, TDto>
    where TDto : global::DORSANEX.Core.Contracts.IIdContainer, IWorkCenterGroupInputModel, IExtraFieldsModel
  {
    protected override ReferenceBookOfGroupOfWorkingCenters ConstructEntity(TDto dto)
    {
      return new ReferenceBookOfGroupOfWorkingCenters();
    }

    protected override void Validate(TDto dto)
    {
      // A null or empty name fails validation; whitespace-only names pass because only
      // IsNullOrEmpty is checked.
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
    }

    public WorkCenterGroupFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, global::DORSANEX.Core.DO.Repository.IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
