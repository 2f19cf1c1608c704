/*
 * Creates and updates group-of-working-centers entities from DTOs through base-class hooks.
 * ConstructEntity makes a blank entity, Validate requires a Name, and InternalUpdate sets the name
 * and syncs the work-center set against the DTO's ids.
 */
using DORSANEX.Core.DO.Context;
using Lanlafen.Orm;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class WorkCenterGroupFactory<TDto> : ReferenceBookEntityFactory<ReferenceBookOfGroupOfWorkingCenters, TDto>
    where TDto : global::DORSANEX.Core.Contracts.IIdContainer, IWorkCenterGroupInputModel, IExtraFieldsModel
  {
    protected override ReferenceBookOfGroupOfWorkingCenters ConstructEntity(TDto dto)
    {
      return new ReferenceBookOfGroupOfWorkingCenters();
    }

    protected override void Validate(TDto dto)
    {
      ValidateRequired(() => string.IsNullOrEmpty(dto.Name), nameof(dto.Name));
    }

    /// <summary>
    /// The group's work centers become exactly the listed ids; ids with no work center are skipped.
    /// </summary>
    protected override void InternalUpdate(ReferenceBookOfGroupOfWorkingCenters entity, TDto dto, bool isCreation)
    {
      SetLocalizableFields(() => entity.Name = dto.Name, isCreation);
      // A null WorkCenters list counts as empty and removes every current work center.
      var workCenterIds = (dto.WorkCenters ?? Array.Empty<long>()).ToArray();
      // ToArray copies the matches before removal, because entity.WorkCentres is modified inside
      // the loop.
      foreach (var workCenter in entity.WorkCentres.Where(x => !workCenterIds.Contains(x.Id)).ToArray())
      {
        entity.WorkCentres.Remove(workCenter);
      }
      // Example: current {1,2,3} and DTO {2,4} remove 1 and 3, and addingIds becomes {4}.
      // Duplicate DTO ids collapse through Except.
      var addingIds = workCenterIds.Except(entity.WorkCentres.Select(x => x.Id)).ToArray();
      entity.WorkCentres.AddRange(Session.Query.All<Equipment>().Where(x => addingIds.Contains(x.Id)));
    }

    public WorkCenterGroupFactory(IDatabaseContext databaseContext, IExtraFieldsService extraFieldsService, global::DORSANEX.Core.DO.Repository.IRepositoryExceptionBuilder exceptionBuilder) : base(databaseContext, extraFieldsService, exceptionBuilder)
    {
    }
  }
}
