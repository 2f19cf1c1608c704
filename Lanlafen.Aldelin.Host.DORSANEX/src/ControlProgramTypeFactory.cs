/*
 * Supplies ReferenceBookEntityFactory with the hooks for control program types. ConstructEntity
 * gives it a blank entity, Validate requires a Name, and InternalUpdate copies Name onto the
 * entity.
 */
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.DO.Repository;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ControlProgramTypeFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfControlProgramType, TDto>
    where TDto : IIdContainer, IControlProgramTypeInputModel, IExtraFieldsModel
  {


    protected override ReferenceBookOfControlProgramType ConstructEntity(TDto dto) => new();

    protected override void Validate(TDto dto)
    {
      // A null or empty Name is reported as a missing required field.
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), "Name");
    }

    protected override void InternalUpdate(ReferenceBookOfControlProgramType entity, TDto dto, bool isCreation)
    {
      // Name is set through SetLocalizableFields, which is also told whether this is a creation,
      // rather than by a plain assignment.
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
    }


    public ControlProgramTypeFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, IRepositoryExceptionBuilder exceptionBuilder)
      : base(databaseContext, extraFieldsService, exceptionBuilder)
    {

    }
  }
}
