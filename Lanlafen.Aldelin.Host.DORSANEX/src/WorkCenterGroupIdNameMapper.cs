/*
 * Maps a work center group to a bare id-and-name model.
 */
using System.Linq.Expressions;
using DORSANEX.Core.DO.Repository;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class WorkCenterGroupIdNameMapper<TDto> : MapperBase<ReferenceBookOfGroupOfWorkingCenters, TDto>
  where TDto : IdNameModel, new()
{
  /// <summary>
  /// A null group yields null instead of an empty model, so a missing group reference maps to null.
  /// </summary>
  protected override Expression<Func<ReferenceBookOfGroupOfWorkingCenters, TDto>> MapExpression =>
    entity => entity != null
      ? new TDto
      {
        Id = entity.Id,
        Name = entity.Name
      }
      : null;
}
