/*
 * Projects work center groups into DTOs carrying extra fields for the WorkCenterGroup owner type.
 * Each group's WorkCentres are mapped through the injected equipment mapper to id-and-name models
 * and turned into an array inside the same expression.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterGroupMapper<TDto>(IExtraFieldsService extraFieldsService, IMapperBase<Equipment, IdNameModel> workCenterMapper) :
  MapperWithExtraFields<ReferenceBookOfGroupOfWorkingCenters, TDto>(extraFieldsService)
  where TDto : class, IWorkCenterGroupModel, IExtraFieldsModel, new()
{
  protected override ExtraFieldOwnerType OwnerType => ExtraFieldOwnerType.WorkCenterGroup;

  protected override Expression<Func<ReferenceBookOfGroupOfWorkingCenters, TDto>> MapExpression =>
    entity => new TDto
    {
      Id = entity.Id,
      Name = entity.Name,
      WorkCenters = workCenterMapper.MapQuery(entity.WorkCentres).ToArray()
    };
}
