/*
 * Creates and updates control-program reference-book entities from input DTOs. Build overrides the
 * base flow to run Validate, ConstructEntity and InternalUpdate in that order, then constructs a
 * VersionOfControlProgram for the new entity. InternalUpdate copies the text fields and resolves
 * the program type, processing type and department ids through Lanlafen.Orm.Query.
 */
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfControlPrograms, TDto>
    where TDto: IIdContainer, IControlProgramInputModel, IExtraFieldsModel
  {
    /// <inheritdoc />
    protected override ReferenceBookOfControlPrograms ConstructEntity(TDto dto) =>
      new ReferenceBookOfControlPrograms();

    /// <inheritdoc />
    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
      // Both type ids are required because InternalUpdate looks them up with Query.Single without
      // checking for null.
      ValidateRequired(() => !dto.ProgramTypeId.HasValue, "ProgramType");
      ValidateRequired(() => !dto.ProcessingTypeId.HasValue, "ProcessingType");
    }

    /// <inheritdoc />
    public override ReferenceBookOfControlPrograms Build(TDto dto)
    {
      Validate(dto);
      var entity = ConstructEntity(dto);
      InternalUpdate(entity, dto, true);
      // The version object is discarded, so its only effect comes from its constructor, which
      // receives the freshly built entity.
      _ = new VersionOfControlProgram(entity);
      return entity;
    }

    /// <inheritdoc />
    protected override void InternalUpdate(ReferenceBookOfControlPrograms entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() =>
      {
        entity.Name = dto.Name;
        entity.Category = dto.Category;
        entity.Comment = dto.Comment;
      }, isCreation);
      entity.ProgramType = Lanlafen.Orm.Query.Single<ReferenceBookOfControlProgramType>(dto.ProgramTypeId);
      entity.ProcessingType = Lanlafen.Orm.Query.Single<ReferenceBookOfControlProgramProcessingType>(dto.ProcessingTypeId);
      // Department is optional: a null id clears it instead of running a query.
      entity.Department = dto.DepartmentId.HasValue ? Lanlafen.Orm.Query.Single<DORSANEXDepartment>(dto.DepartmentId) : null;
      entity.Channel = dto.Channel;
    }

    /// <inheritdoc />
    public ControlProgramFactory(
      IDatabaseContext databaseContext,
      IExtraFieldsService extraFieldsService,
      IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
